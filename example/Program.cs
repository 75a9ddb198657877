// The phone's part for this app: it makes App and hands it to the phone stand-in
// (stubs/WindowsPhone), which launches it and reads the screen's commands from standard input.
using System;
using EbbinghausWord;
using WindowsPhone;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        new Phone(Console.In, Console.Out).Run(new App());
    }
}
