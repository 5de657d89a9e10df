/*
 * Holds one text's results keyed by target Language, so each language maps to at most one
 * Translation.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.Translator.Response
{
    public class SingleTranslationResponse
    {
        public Dictionary<Language, Translation> translations;

        public SingleTranslationResponse(Dictionary<Language, Translation> translations)
        {
            this.translations = translations;
        }
    }
}
