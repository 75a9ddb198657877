/*
 * Carries one dictionary entry read from the XML: word, translation and phonetic.
 */
namespace EbbinghausWord.Entities
{
    public class DictionaryWord
    {
        public string English { get; set; }
        public string Soundmark { get; set; }
        public string Chinese { get; set; }
    }
}
