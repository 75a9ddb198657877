/*
 * Holds an English word group together with its Chinese meaning.
 */
namespace EbbinghausWord.Entities
{
    public class WordGroupEntity
    {
        public string English { get; set; }

        public string Chinese { get; set; }
    }
}
