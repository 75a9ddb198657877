/*
 * Owns the in-memory word book, which is loaded lazily from isolated storage or built from the
 * dictionary and saved. It drives a study session through the static queue in WordQueueManager.
 * GetFirstWord and GetNextWord top up the queue and return its front without removing it.
 * RememberWord and ForgetWord remove the front word, update its level and counters, and return the
 * next front. IsNeedReflesh tells the review page to reload after the book is replaced.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public static class WordBookManager
    {
        /// <summary>
        /// Stays null until WordBook is first read, which calls InitWordbook.
        /// </summary>
        static List<WordEntity> _wordbook;
        /// <summary>
        /// With no saved file, the book is built from the dictionary and saved at once, so the next
        /// start opens the file instead.
        /// </summary>
        public static void InitWordbook()
        {
            if (IsExistUserWorkbook())
            {
                OpenUserWorkbook();
            }
            else
            {
                CreateUserWorkbook();
            }

        }

        /// <summary>
        /// When any due word is not yet queued, all such words are enqueued; otherwise up to
        /// InitWordCount new words are. The result is null if the queue is still empty.
        /// </summary>
        public static WordEntity GetFirstWord()
        {
            if (IsHaveWordInWordBook())
            {
                WordQueueManager.AddToQueue(GetReviewWordBookWithoutQueue());
            }
            else
            {
                // Words already queued are excluded so the same word is not queued twice.
                WordQueueManager.AddToQueue(WordBook.Where(x => x.IsInTheWordBook == false && WordQueueManager.Contains(x) == false).ToList(), SystemConfig.InitWordCount);
            }
            return WordQueueManager.Peek();
        }

        public static WordEntity GetNextWord()
        {
            // The queue is topped up only when it is short. If MinQueueWordCount were 5 and 4
            // words were queued, every unqueued due word would be added, or, with none due, up to
            // IncreaseQueueWordCount new words.
            if (WordQueueManager.Count < SystemConfig.MinQueueWordCount)
            {
                if (IsHaveWordInWordBook())
                {
                    WordQueueManager.AddToQueue(GetReviewWordBookWithoutQueue());
                }
                else
                {
                    WordQueueManager.AddToQueue(WordBook.Where(x => x.IsInTheWordBook == false && WordQueueManager.Contains(x) == false).ToList(), SystemConfig.IncreaseQueueWordCount);
                }
            }
            return WordQueueManager.Peek();
        }

        /// <summary>
        /// Deleting the file first makes InitWordbook find no saved book, so it builds a fresh one
        /// from the dictionary and saves it.
        /// </summary>
        public static void ClearWorkbook()
        {
            StoreManager.DeleteFile(SystemConfig.UserWordkBookFileName);
            WordQueueManager.InitQueue();
            InitWordbook();
            IsNeedReflesh = true;
        }

        public static WordEntity RememberWord()
        {
            // Dequeue returns null on an empty queue, and the next line would then throw, so
            // callers must check for a current word first.
            var wordEntity = WordQueueManager.Dequeue();
            if (wordEntity.IsInTheWordBook == true)
            {
                // A word already in the book advances its level, and a new word enters the book at
                // level 0.
                ReviewManager.SetWordRemeberLevel(wordEntity);
            }
            else
            {
                ReviewManager.AddToWordbook(wordEntity);
            }
            wordEntity.RememberCounter++;
            return GetNextWord();
        }


        /// <summary>
        /// The forgotten word leaves the book at level 0 and goes to the back of the queue, so it
        /// comes up again after the words ahead of it.
        /// </summary>
        public static WordEntity ForgetWord()
        {
            var wordEntity = WordQueueManager.Dequeue();
            wordEntity.RememberLevel = 0;
            wordEntity.IsInTheWordBook = false;
            wordEntity.NotRememberCounter++;
            WordQueueManager.Enqueue(wordEntity);
            return GetNextWord();
        }

        public static WordEntity GetWordByEnglish(string english)
        {
            // First throws InvalidOperationException when no word has this English text.
            return WordBook.First(x => x.English == english);
        }

        public static void OrderWordBook()
        {
            _wordbook = _wordbook.OrderBy(x => x.English).ToList();
        }

        public static void UnorderWordBook()
        {
            // Sorts by each entity's OrderRandom value and replaces the list instance.
            _wordbook = _wordbook.OrderBy(x => x.OrderRandom).ToList();
        }
        /// <summary>
        /// The setter only swaps the list; callers such as the restore code must rebuild the queue
        /// and save the book themselves.
        /// </summary>
        public static List<WordEntity> WordBook
        {
            get
            {
                if (_wordbook == null)
                {
                    InitWordbook();
                }
                return _wordbook;
            }
            set
            {
                _wordbook = value;
            }
        }

        /// <summary>
        /// Set after the book or queue is replaced; the review page reads it in OnNavigatedTo and
        /// clears it.
        /// </summary>
        public static bool IsNeedReflesh { get; set; }

        /// <summary>
        /// The words that have been put in the word book.
        /// </summary>
        public static List<WordEntity> GetWordsInWordbook()
        {
            return WordBook.Where(x => x.IsInTheWordBook).ToList();
        }

        /// <summary>
        /// Words in the book at the last level, where ReviewManager marks a word Remembered; the
        /// level is stored and the status is not, so the level decides.
        /// </summary>
        public static List<WordEntity> GetAchievementWords()
        {
            return GetWordsInWordbook().Where(x => x.RememberLevel + 1 == SystemConfig.ForgetTimePoint.Count).ToList();
        }

        /// <summary>
        /// Words in the book that have not reached the last level.
        /// </summary>
        public static List<WordEntity> GetLearningWords()
        {
            return GetWordsInWordbook().Where(x => x.RememberLevel + 1 < SystemConfig.ForgetTimePoint.Count).ToList();
        }

        private static bool IsHaveWordInWordBook()
        {
            // True only when some due review word is not already in the queue, not merely when the
            // book has words.
            return GetReviewWordBookWithoutQueue().Count != 0;
        }

        private static void CreateUserWorkbook()
        {
            BuildUserWorkbook();
            StoreManager.SaveUserWordbook();
        }

        private static bool IsExistUserWorkbook()
        {
            return StoreManager.IsFileExist(SystemConfig.UserWordkBookFileName);
        }

        private static void OpenUserWorkbook()
        {
            _wordbook = StoreManager.OpenFile(SystemConfig.UserWordkBookFileName);
        }

        private static void BuildUserWorkbook()
        {
            // Every dictionary entry becomes a word that is not yet in the book, with other fields
            // left at their defaults.
            _wordbook = DictionaryManager.GetWordDictionary().Values.Select(
                x => new WordEntity
                {
                    English = x.English,
                    Chinese = x.Chinese,
                    Soundmark = x.Soundmark,
                    IsInTheWordBook = false,
                    RememberStatus = RememberStatus.NotRemember
                }).ToList();
        }

        private static List<WordEntity> GetReviewWordBookWithoutQueue()
        {
            // Due review words, minus those already waiting in the queue.
            return ReviewManager.GetReviewWordBook().Where(x => WordQueueManager.Contains(x) == false).ToList();
        }


    }
}
