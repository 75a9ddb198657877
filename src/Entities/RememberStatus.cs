/*
 * Three study states of a word, which RememberStatusConvertor turns into display text.
 */
namespace EbbinghausWord.Entities
{
    public enum RememberStatus
    {
        //未记忆
        NotRemember = 0,

        //记忆中
        Remembering = 1,

        //已记住
        Remembered = 2
    }
}
