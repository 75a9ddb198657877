/*
 * Holds an English sentence together with its Chinese translation.
 */
namespace EbbinghausWord.Entities
{
    public class SentenceEntity
    {
        public string English { get; set; }

        public string Chinese { get; set; }
    }
}
