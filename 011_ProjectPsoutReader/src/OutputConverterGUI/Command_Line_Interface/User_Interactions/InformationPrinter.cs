/*
 * Formats help output for the command line. PrintHelp lists each command key, padded with a
 * separator character to a shared width, followed by the command's name. PrintMoreHelpSegment
 * prints one command's key, name, description and formatted example.
 */
using System;
using System.Collections.Generic;

namespace OutputConverterGUI.Command_Line_Interface.User_Interactions
{
    /// <summary>
    /// Provides tools for printing information for help commands within the CLI.
    /// </summary>
    class InformationPrinter
    {
        internal InformationPrinter()
        {

        }

        private void PrintHelpLine(string command_symbol, string command_name, int padding, char separator)
        {
            // Each line begins with a newline, and the key is padded with the separator character
            // to the shared width. For example, with base_padding 3 and "-reportinterval" (15
            // characters) as the longest key, the width is 18, so "-help" is followed by 13
            // separators.
            string segment = Environment.NewLine + command_symbol.PadRight(padding, separator);
            Console.Write(segment);

            // Names are padded with spaces to 14 columns. PadRight does not truncate, so longer
            // names push past that column.
            string command_name_segment = command_name.PadRight(14);
            Console.Write(command_name_segment);
        }

        internal void PrintHelp(IEnumerable<KeyValuePair<string, CommandInfo>> commands, int base_padding, char separator)
        {
            // The commands sequence is enumerated twice, once here and once in the loop, so it
            // must be re-enumerable.
            int padding_length = base_padding + calculatePadding(commands);

            foreach (KeyValuePair<string, CommandInfo> pair in commands)
            {
                PrintHelpLine(pair.Key, pair.Value.Name, padding_length, separator);
            }

            Console.WriteLine(Environment.NewLine);
        }

        private int calculatePadding(IEnumerable<KeyValuePair<string, CommandInfo>> list)
        {
            int longest_command = 0;

            foreach(KeyValuePair<string, CommandInfo> comm in list)
            {
                // Keeps the longest key length seen so far. An empty list yields 0, so the width
                // is just base_padding.
                longest_command = longest_command > comm.Key.Length ? longest_command : comm.Key.Length;
            }

            return longest_command;
        }

        internal void PrintMoreHelpSegment(KeyValuePair<string, CommandInfo> command)
        {
            Console.WriteLine();
            Console.WriteLine(command.Key);
            Console.WriteLine(command.Value.Name);
            Console.WriteLine(command.Value.Description);
            // The shared Base prefix and the command's example together form the format string,
            // whose {0} placeholder is filled with the command key.
            Console.WriteLine( String.Format(Properties.CommandExamples.Base + command.Value.Example, command.Key) );
        }
    }
}
