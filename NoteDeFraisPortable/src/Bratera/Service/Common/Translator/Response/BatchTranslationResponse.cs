/*
 * Holds batch results keyed by a tuple of a string and a target Language. Tuple keys compare by
 * value.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.Translator.Response
{
    public class BatchTranslationResponse
    {
        public Dictionary<(string, Language), Translation> translations;

        public BatchTranslationResponse(Dictionary<(string, Language), Translation> translations)
        {
            this.translations = translations;
        }
    }
}
