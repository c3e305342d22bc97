using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Microsoft.Xna.Framework;

using FiveLineDefence.Level;

namespace FiveLineDefence.Resources
{
    /// <summary>
    /// Reads the monsters and the waves from the text files in Content/Data.
    /// </summary>
    static class DataFile
    {
        /// <summary>
        /// The lines of Monsters.txt, read on first use.
        /// </summary>
        private static List<string> _Monsters;

        /// <summary>
        /// The ten numbers on line <paramref name="monsterIndex"/> of Monsters.txt: frame width,
        /// frame height, frames per row, button ratio, hitbox trim, range, health, damage, seconds
        /// between attacks and cost.
        /// </summary>
        public static float[] GetMonsterInfos(int monsterIndex)
        {
            string line = (_Monsters ??= ReadLines("Monsters.txt"))[monsterIndex - 1];
            return Array.ConvertAll(Split(line), value => float.Parse(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// One <see cref="Wave"/> a line of <paramref name="fileName"/>, its monster indices in order.
        /// </summary>
        public static List<Wave> GetWaveFile(string fileName)
        {
            var waves = new List<Wave>();
            foreach (string line in ReadLines(fileName))
            {
                string[] monsters = Split(line);
                var wave = new Wave(monsters.Length);
                for (int i = 0; i < monsters.Length; i++)
                {
                    int monsterIndex = int.Parse(monsters[i], CultureInfo.InvariantCulture);
                    wave.Add(i, monsterIndex, (int)GetMonsterInfos(monsterIndex)[9]);
                }
                waves.Add(wave);
            }
            return waves;
        }

        private static string[] Split(string line)
        {
            return line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The lines of Content/Data/<paramref name="fileName"/> that hold anything.
        /// </summary>
        private static List<string> ReadLines(string fileName)
        {
            var lines = new List<string>();
            using var reader = new StreamReader(TitleContainer.OpenStream(Path.Combine("Content", "Data", fileName)));
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }
    }
}
