/*
 * Maps a language code to its translation data file names: a variant-specific file first, then a
 * shared one.
 */
using System.Collections.Generic;

namespace WelvoNia.Common.Models
{
    public class GameLanguageModel
    {
        private readonly string _language;
        
        public GameLanguageModel(string language)
        {
            _language = language;
        }
        
        public IList<string> GetTranslateFilename()
        {
            // Any other code gives null rather than an empty list, so callers must check for it.
            return _language switch
            {
                "zh_Hans" => new List<string> {"zh_Hans_data", "zh_cn_data"},
                "zh_Hant" => new List<string> {"zh_Hant_data", "zh_cn_data"},
                _ => null
            };
        }
    }
}
