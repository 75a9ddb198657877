/*
 * Holds an English synonym together with its Chinese meaning.
 */
namespace EbbinghausWord.Entities
{
    public class SynonymEntity
    {
        public string English { get; set; }

        public string Chinese { get; set; }
    }
}
