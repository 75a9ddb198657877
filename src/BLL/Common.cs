/*
 * Extension method, marked obsolete, that enqueues every item of a list onto the given queue in
 * list order.
 */
using System;
using System.Collections.Generic;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public static class Common
    {

        [Obsolete]
        public static void AddToQueue(this List<WordEntity> wordList, Queue<WordEntity> queue)
        {
            foreach (var item in wordList)
            {
                queue.Enqueue(item);
            }
        }
    }
}
