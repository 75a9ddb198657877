/*
 * Small extension and helper methods used across the app: a fixed date format that keys score
 * records, toast messages, and a binding that labels a ToggleSwitch in Chinese from its own state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Coding4Fun.Phone.Controls;
using EbbinghausWord.Common;
using EbbinghausWord.Entities;
using Microsoft.Phone.Controls;
using System.Windows.Data;

namespace EbbinghausWord.BLL
{
    public static class Tools
    {
        [Obsolete]
        public static void AddToQueue(this List<WordEntity> wordList, Queue<WordEntity> queue)
        {
            // Words are enqueued in list order, so the queue yields them in the order the list
            // holds them.
            foreach (var word in wordList)
            {
                queue.Enqueue(word);
            }
        }

        public static string ToEWDateFormat(this DateTime dateTime)
        {
            // Fixed-width year-month-day text sorts and compares in date order as a plain string,
            // which the score records rely on.
            return dateTime.ToString("yyyy-MM-dd");
        }

        public static void ShowMessage(string title, string message)
        {
            new ToastPrompt
            {
                Title = title,
                Message = message
            }.Show();
        }

        /// <summary>
        /// Shows a toast with an empty title.
        /// </summary>
        public static void ShowMessage(string message)
        {
            ShowMessage("", message);
        }

        public static void SetToggleSwitchWithChinese(ToggleSwitch toggleSwitch)
        {
            // Content is bound to the switch's own IsChecked, so the label changes whenever the
            // switch is toggled; the binding is one-way because ChineseOffOnConverter only
            // converts forward, and only to target type object.
            toggleSwitch.SetBinding(ToggleSwitch.ContentProperty, new Binding()
                                                                      {
                                                                          Source = toggleSwitch,
                                                                          Path = new PropertyPath("IsChecked"),
                                                                          Converter = new ChineseOffOnConverter()
                                                                      });
        }
    }
}
