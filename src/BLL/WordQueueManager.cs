/*
 * Holds the single static study queue for the session; WordBookManager fills and drains it, and
 * the review page shows its count. The queue can be written to a file of word lines. InitQueue
 * later reloads that file, maps each saved word to the word-book entry with the same English text,
 * and deletes the file so it loads only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public static class WordQueueManager
    {
        private static Queue<WordEntity> _queue = new Queue<WordEntity>();

        public static Queue<WordEntity> AddToQueue(this List<WordEntity> wordList)
        {
            foreach (var item in wordList)
            {
                _queue.Enqueue(item);
            }
            return _queue;
        }

        /// <summary>
        /// Takes only the first count words in list order, or fewer when the list is shorter.
        /// </summary>
        public static Queue<WordEntity> AddToQueue(this List<WordEntity> wordList, int count)
        {
            foreach (var item in wordList.Take(count))
            {
                _queue.Enqueue(item);
            }
            return _queue;
        }

        public static void Enqueue(WordEntity wordEntity)
        {
            _queue.Enqueue(wordEntity);
        }

        public static WordEntity Dequeue()
        {
            // Returns null on an empty queue instead of throwing.
            return _queue.Count > 0 ? _queue.Dequeue() : null;
        }

        public static WordEntity Peek()
        {
            return _queue.Count > 0 ? _queue.Peek() : null;
        }

        public static void InitQueue()
        {
            // With no queue file, the queue starts empty.
            _queue = IsExistQueueFile() ? LoadQueueFile() : new Queue<WordEntity>();
        }

        public static bool Contains(WordEntity wordEntity)
        {
            return _queue.Contains(wordEntity);
        }

        private static bool IsExistQueueFile()
        {
            return StoreManager.IsFileExist(SystemConfig.QueueFileName);
        }

        private static Queue<WordEntity> LoadQueueFile()
        {
            var wordList = StoreManager.OpenFile(SystemConfig.QueueFileName);
            var queue = new Queue<WordEntity>();
            foreach (var word in wordList)
            {
                // Throws if a saved word is no longer in the book.
                queue.Enqueue(WordBookManager.GetWordByEnglish(word.English));
            }
            StoreManager.DeleteFile(SystemConfig.QueueFileName);
            return queue;
        }

        public static void SaveQueueFile()
        {
            // Overwrites the queue file with the current contents in queue order.
            _queue.SaveUserWordBookFile(SystemConfig.QueueFileName);
        }

        public static int Count
        {
            get { return _queue.Count; }
        }
    }
}
