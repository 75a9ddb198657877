/*
 * Declares a class that has no fields, properties or methods.
 */
using System.Windows;
using System.Windows.Threading;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
   public class FileManager
    {

    }
}
