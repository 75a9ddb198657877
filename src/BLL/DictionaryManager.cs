/*
 * Loads the word list from the XML file words/gre.xml into a static dictionary keyed by English
 * text, and does so lazily on first request. The word-book and storage code use the entries to
 * build new word books and to fill translations and phonetics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public class DictionaryManager
    {
        private static Dictionary<string, DictionaryWord> _wordDictionary;
        public static void InitDictionary()
        {
            // Each call starts a new dictionary, so calling it again reloads the whole file.
            _wordDictionary = new Dictionary<string, DictionaryWord>();
            var doc = XElement.Load("words/gre.xml");
            foreach (var element in doc.Elements())
            {
                var wordEntity = new DictionaryWord();
                if (element.Element("word") != null)
                {
                    wordEntity.English = element.Element("word").Value.Trim();
                }

                if (element.Element("trans") != null)
                {
                    wordEntity.Chinese = element.Element("trans").Value.Trim();
                }

                if (element.Element("phonetic") != null)
                {
                    wordEntity.Soundmark = element.Element("phonetic").Value.Trim();
                }
                // Add throws if two entries share the same English text, or if an entry has no
                // word element, which leaves English null.
                _wordDictionary.Add(wordEntity.English, wordEntity);
            }
            // Rebuilds the dictionary by inserting its entries in key order.
            _wordDictionary = _wordDictionary.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
        }

        public static Dictionary<string, DictionaryWord> GetWordDictionary()
        {
            // The file is read only on the first call, and later calls return the same instance.
            if (_wordDictionary == null)
            {
                InitDictionary();
            }
            return _wordDictionary;
        }
    }
}
