// Plans banquet slots for eight resource levels (from the command line, else a sample) and plays
// them through BanquetShell with an IBanquetActions that prints each slot.
using System;
using System.Linq;
using GothBot.Core.Banquet;

namespace GothBotCoreExample
{
    class PrintingBanquetActions : IBanquetActions
    {
        public void PlayBanquet(int villageId, BanquetSlot slot)
        {
            Console.WriteLine("village " + villageId + ": " + slot.ResourceCount + " resources at " +
                slot.AmountPerResource + " (indices " + string.Join(",", slot.ResourceIndices) + ")");
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            int[] levels = args.Length == 8 ? args.Select(int.Parse).ToArray() : new[] { 5, 3, 3, 0, 0, 0, 0, 1 };
            int played = BanquetShell.Run(1, levels, 1, new PrintingBanquetActions());
            Console.WriteLine(played + " slot(s) played");
        }
    }
}
