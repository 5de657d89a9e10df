/*
 * Holds one Translation and its target languages, set through public fields.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.Translator.Request
{
    public class SingleTranslationRequest
    {
        public Translation TextToTranslate;
        public List<Language> TargetLanguages;

        public SingleTranslationRequest() { }
    }

}
