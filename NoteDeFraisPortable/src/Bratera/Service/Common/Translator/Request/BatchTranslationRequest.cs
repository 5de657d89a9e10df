/*
 * Carries a list of Translation items and the languages to translate them into. The constructor
 * stores both lists as passed.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.Translator.Request
{
    public class BatchTranslationRequest
    {
        public List<Translation> TextsToTranslate;
        public List<Language> TargetLanguages;

        public BatchTranslationRequest() { }

        public BatchTranslationRequest(List<Translation> textsToTranslate, List<Language> targetLanguages)
        {
            TextsToTranslate = textsToTranslate;
            TargetLanguages = targetLanguages;
        }
    }
}
