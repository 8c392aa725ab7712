using System;
using System.Collections.Generic;
using System.Linq;

namespace Guess_Game
{
    class Program
    {
        private static Random random = new Random();

        /// <summary>
        ///     Start of number range.
        /// </summary>
        private static int min = 0;

        /// <summary>
        ///     Length of number range.
        /// </summary>
        private static int range_;

        /// <summary>
        ///     Max number of group.
        /// </summary>
        private static int max_;

        /// <summary>
        ///     Number of columns.
        /// </summary>
        private static int columns = 13;

        /// <summary>
        ///     Number of rows.
        /// </summary>
        private static int rows = 5;

        /// <summary>
        ///     Multiplier to decide max number of group.
        /// </summary>
        private static int multiplier = 3;

        /// <summary>
        ///     Prints a list.
        /// </summary>
        /// <param name="list">List to print.</param>
        /// <param name="columns">Number of columns.</param>
        /// <param name="separator">Separation character.</param>
        /// <param name="width">Width that every number is padded to.</param>
        private static void PrintList(List<int> list, int columns, string separator, int width)
        {
            var sublist = new List<string>();

            foreach(var i in list)
            {
                // Pads every number to the digit count of max_ so that the columns line up.
                var num = i.ToString().PadRight(width);

                // Holds up to columns numbers. The full row is printed only when the next number
                // arrives, and the last row is printed after the loop.
                if (sublist.Count < columns)
                {
                    sublist.Add(num);
                    continue;
                }

                Console.WriteLine(string.Join(separator, sublist));
                sublist.Clear();
                sublist.Add(num);
            }

            Console.WriteLine(string.Join(separator, sublist));
        }

        static void Main()
        {
            while(true)
            { 
                // Recomputed on every pass because config may have changed columns, rows or multiplier.
                range_ = columns * rows;
                max_ = range_ * multiplier;

                Console.WriteLine("\nGuess game.\nChoose number between {0} and {1}\n" +
                                  "Type \"start\" to start the game or \"config\" to configure the game or \"setup\" to show the current configuration",
                                  min, max_);

                var ans = string.Empty;

                while (true)
                {
                    ans = Console.ReadLine();

                    // The end of input ends the program, here and at the game's questions, instead
                    // of answering "Invalid input!" forever.
                    if (ans == null)
                        return;

                    // Only exact, case-sensitive words are accepted.
                    if (new string[3] { "start", "config", "setup" }.Contains(ans))
                        break;

                    Console.WriteLine("Invalid input!");
                }
                
                
                if (ans == "config")
                {
                    Console.WriteLine("\nEnter the number of columns (default {0}):", columns);

                    string tmp;
                    int val;
                    // A non-numeric entry keeps the value, as an empty one does.
                    tmp = Console.ReadLine();
                    columns = string.IsNullOrEmpty(tmp) || !int.TryParse(tmp, out val) ? columns : val;
                    Console.WriteLine("columns set to {0}\n", columns);

                    Console.WriteLine("Enter the number of rows (default {0}):", rows);

                    tmp = Console.ReadLine();
                    rows = string.IsNullOrEmpty(tmp) || !int.TryParse(tmp, out val) ? rows : val;
                    Console.WriteLine("rows set to {0}\n", rows);

                    Console.WriteLine("Enter the number range multiplier (default {0}, must be more then 1):", multiplier);

                    tmp = Console.ReadLine();
                    // Values of 1 or less keep the previous multiplier.
                    multiplier = string.IsNullOrEmpty(tmp) || !int.TryParse(tmp, out val) || val <= 1 ? multiplier : val;
                    Console.WriteLine("range multiplier set to {0}\n", multiplier);

                    // Recomputed here so that the minimum-number prompt and its check use the new
                    // columns, rows and multiplier.
                    range_ = columns * rows;
                    max_ = range_ * multiplier;

                    Console.WriteLine("Enter the minimum number for the list (default {0}, must be less then the max {1}):", min, max_);

                    tmp = Console.ReadLine();
                    // Values at or above max_ keep the previous minimum, lowered below max_ when the
                    // new max_ is smaller, so Enumerable.Range never gets a negative count from max_ - min + 1.
                    min = string.IsNullOrEmpty(tmp) || !int.TryParse(tmp, out val) || val >= max_ ? Math.Min(min, max_ - 1) : val;
                    Console.WriteLine("Minimum number set to {0}\n", min);
                }

                if (ans == "setup")
                    Console.WriteLine("\ncolumns: {0}\nrows: {1}\nrange multiplier: {2}\nminimum number: {3}\n", columns, rows, multiplier, min);

                var elim = new HashSet<int>();
                var possi = new HashSet<int>();

                // Candidates run from min up to and including max_. With the defaults (13 columns,
                // 5 rows, multiplier 3, min 0) that is 0 to 195, 196 numbers.
                var fullTable = Enumerable.Range(min, max_ - min + 1).ToList();
            
                while (ans == "start")
                {
                    // Each round shows range_ distinct numbers drawn at random from the candidate
                    // range. Take returns fewer when max_ - min + 1 is smaller than range_.
                    var genTable = new List<int>(Enumerable.Range(min,max_-min+1).OrderBy(x => random.Next()).Take(range_));
                    PrintList(genTable, columns, " | ", max_.ToString().Length);
                    

                    Console.WriteLine("Is your number in the list? yes/no");

                    // Removing eliminated numbers at the start of every round lets a later "no"
                    // prune candidates that an earlier "yes" kept.
                    possi = new HashSet<int>(possi.Except(elim));

                    // A single candidate is offered as a guess. On "no" the round goes on with the
                    // grid already printed, and the yes/no for that grid is read below.
                    if(possi.Count == 1)
                    {
                        Console.WriteLine("Is this your number? {0} yes/no", possi.First());

                        var win = false;
                        while (true)
                        {
                            var input = Console.ReadLine();

                            if (input == null)
                                return;

                            if (input == "yes")
                            {
                                win = true;
                                break;
                            }
                            else if(input == "no")
                            {
                                break;
                            }

                            Console.WriteLine("Invalid input!");
                        }
                        
                        if (win)
                            break;
                    }
                    
                    var surr = false;
                    for (;;)
                    {
                        var input = Console.ReadLine();

                        if (input == null)
                            return;

                        if (input == "yes")
                        {
                            // An empty possi means no "yes" has been given yet, so the shown grid
                            // becomes the first candidate set. Later answers intersect it. Once a
                            // "yes" has left it empty, the next "yes" restarts from the grid.
                            possi = possi.Count > 0 ? new HashSet<int>(possi.Intersect(genTable)) : new HashSet<int>(genTable);
                            break;
                        }
                        else if(input == "no")
                        {
                            elim.UnionWith(genTable);
                            // Every number in the range has been answered "no", so the player's
                            // number cannot be in the range and the game stops.
                            if (!(elim.Count < fullTable.Count))
                            {
                                Console.WriteLine("All numbers are eliminated!");
                                surr = true;
                            }

                                break;
                        }
                        else
                        {
                            Console.WriteLine("Invalid input!");
                        }
                    }

                    if (surr)
                        break;
                }
            }
        }
    }
}
