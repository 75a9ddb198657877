/*
 * Decides which book words are due for review and moves them up the SystemConfig.ForgetTimePoint
 * schedule. Time is always measured from the moment the word was put into the book.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public class ReviewManager
    {
        public static List<WordEntity> GetReviewWordBook()
        {
            // A word at level L is due once the time since it entered the book exceeds
            // ForgetTimePoint[L+1]. For example, with four time points, a level-1 word is due
            // after point 2, and a level-3 word is never due.
            return WordBookManager.WordBook.Where(
                x => x.IsInTheWordBook == true &&
                     x.RememberLevel + 1 < SystemConfig.ForgetTimePoint.Count &&
                     DateTime.Now - x.StartRemeberingDateTime > SystemConfig.ForgetTimePoint[x.RememberLevel+1]).ToList();
        }

        /// <summary>
        /// Puts the word in the book at level 0 and starts its clock now.
        /// </summary>
        public static void AddToWordbook(WordEntity wordEntity)
        {
            wordEntity.IsInTheWordBook = true;
            wordEntity.StartRemeberingDateTime = DateTime.Now;
            wordEntity.RememberLevel = 0;
        }

        public static void SetWordRemeberLevel(WordEntity wordEntity)
        {
            // Raises the level to the highest index whose time point has been passed. With four
            // points, a level-0 word whose elapsed time exceeds points 1 and 2 but not 3 ends at
            // level 2.
            for (int i = wordEntity.RememberLevel+1; i < SystemConfig.ForgetTimePoint.Count; i++)
            {
                if (DateTime.Now - wordEntity.StartRemeberingDateTime <= SystemConfig.ForgetTimePoint[i])
                {
                    break;
                }
                wordEntity.RememberLevel = i;
            }
            // Only the last index marks the word Remembered; this method never sets the status
            // back.
            if (wordEntity.RememberLevel + 1 == SystemConfig.ForgetTimePoint.Count)
            {
                wordEntity.RememberStatus = RememberStatus.Remembered;
            }
        }
    }
}
