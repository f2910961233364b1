/*
 * Appends its arguments and folder to the RECORD_RUN file, showing it ran.
 */
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        File.AppendAllText(Environment.GetEnvironmentVariable("RECORD_RUN"), "ran " + string.Join(" ", args) + " in " + AppDomain.CurrentDomain.BaseDirectory + "\n");
    }
}
