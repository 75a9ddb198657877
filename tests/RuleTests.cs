/*
 * Checks the study rules directly on the managers' static state, with no pages: the level and
 * status that ReviewManager gives a word from the time since it started, which book words count as
 * due, how StoreManager reads back a stored book line, and how GetNextWord keeps WordQueueManager
 * topped up. Each test builds WordBookManager.WordBook or writes the store itself, relying on
 * CleanStore for an empty store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EbbinghausWord.BLL;
using EbbinghausWord.Entities;
using WindowsPhone;
using Xunit;

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// The rules that studying rests on: levels, the due rule, the word book's lines and the queue.
    /// </summary>
    public class RuleTests : CleanStore
    {
        [Fact]
        public void TheLevelRisesToTheLastThresholdPassedAndTheLastLevelIsRemembered()
        {
            // Thirteen hours past its start must put the word at level 2, still not remembered, so
            // thirteen hours lies past the second threshold but short of the third.
            var word = new WordEntity { IsInTheWordBook = true, StartRemeberingDateTime = DateTime.Now.AddHours(-13) };
            ReviewManager.SetWordRemeberLevel(word);
            Assert.Equal(2, word.RememberLevel);
            Assert.Equal(RememberStatus.NotRemember, word.RememberStatus);

            // Far past every threshold the level stops at 9, the last one, and only there does the
            // status become Remembered.
            word.StartRemeberingDateTime = DateTime.Now.AddDays(-10001);
            ReviewManager.SetWordRemeberLevel(word);
            Assert.Equal(9, word.RememberLevel);
            Assert.Equal(RememberStatus.Remembered, word.RememberStatus);
        }

        [Fact]
        public void AWordInTheBookIsDueOncePastItsNextThresholdAndNeverAtTheLastLevel()
        {
            // The due word is 11 minutes old and the early one 9, so the first threshold lies
            // between them; the new word is old enough but is not in the book, and the done word
            // is at level 9, so neither is due.
            WordBookManager.WordBook = new List<WordEntity>
            {
                new WordEntity { English = "due", IsInTheWordBook = true, StartRemeberingDateTime = DateTime.Now.AddMinutes(-11) },
                new WordEntity { English = "early", IsInTheWordBook = true, StartRemeberingDateTime = DateTime.Now.AddMinutes(-9) },
                new WordEntity { English = "new", StartRemeberingDateTime = DateTime.Now.AddDays(-1) },
                new WordEntity { English = "done", IsInTheWordBook = true, RememberLevel = 9, StartRemeberingDateTime = DateTime.Now.AddDays(-20000) }
            };

            Assert.Equal(new[] { "due" }, ReviewManager.GetReviewWordBook().Select(x => x.English));
        }

        [Fact]
        public void ABookLineReadsBackAndABadLineIsSkippedWithItsMessage()
        {
            var screen = new StringWriter();
            // A Phone built on this writer catches the app's message boxes, so the error for the
            // bad line can be read from it.
            new Phone(new StringReader(""), screen);
            var word = new WordEntity { English = "abate", IsInTheWordBook = true, RememberLevel = 3, StartRemeberingDateTime = new DateTime(2026, 1, 2, 3, 4, 5), RememberCounter = 4, NotRememberCounter = 2 };
            using (var writer = new StreamWriter(Store.OpenFile("book.dat", FileMode.Create)))
            {
                writer.Write(word + "\nbroken line\n");
            }

            // Only the good line gives an entity; the broken one is reported and skipped rather
            // than thrown.
            var read = Assert.Single(StoreManager.OpenFile("book.dat"));

            Assert.Equal(word.ToString(), read.ToString());
            // The stored line carries no meaning, so the Chinese must come from the dictionary by
            // the English word.
            Assert.Equal("v. 减轻，减弱", read.Chinese);
            Assert.Contains("[MessageBox] ErrorLine : broken line", screen.ToString());
        }

        [Fact]
        public void GetNextWordRefillsAQueueBelowTheMinimumWithDueWordsElseNewOnes()
        {
            // Thirty new words and no due ones, so the queue can only be refilled from new words.
            WordBookManager.WordBook = Enumerable.Range(0, 30).Select(i => new WordEntity { English = "w" + i }).ToList();
            WordQueueManager.InitQueue();
            WordBookManager.GetNextWord();
            WordBookManager.GetNextWord();
            // After two words are taken the queue holds 20, and a third take still leaves 20, so
            // each take below the minimum refills it.
            Assert.Equal(20, WordQueueManager.Count);
            WordBookManager.GetNextWord();
            Assert.Equal(20, WordQueueManager.Count);

            var due = new WordEntity { English = "due", IsInTheWordBook = true, StartRemeberingDateTime = DateTime.Now.AddHours(-1) };
            WordBookManager.WordBook.Add(due);
            WordQueueManager.InitQueue();
            // Once a due word exists it is served ahead of all thirty new words and the queue is
            // left with a single entry.
            Assert.Same(due, WordBookManager.GetNextWord());
            Assert.Equal(1, WordQueueManager.Count);
        }
    }
}
