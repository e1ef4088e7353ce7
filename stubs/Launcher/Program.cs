// Stand-in for the phone (see README): starts the app head's main activity, shows the screen, and takes one
// command a line on stdin: tap <text or number>, type <field> <text>, back, draw x1,y1 x2,y2 …, network on|off,
// position <lat>,<lon>|none, quit.
using System;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone();
            phone.Start();
            Console.Write(phone.Render());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    // An empty line shows the screen again, as it is now.
                    if (line.Trim().Length > 0)
                        phone.Do(line);
                }
                catch (CommandException e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.Write(phone.Render());
            }
            return 0;
        }
    }
}
