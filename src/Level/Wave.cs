namespace FiveLineDefence.Level
{
    /// <summary>
    /// An ordered list of monster indices. Lane.AddWave spawns the last entry first, at the front
    /// of the queue.
    /// </summary>
    class Wave
    {
        /// <summary>
        /// The amount of monster in the wave.
        /// </summary>
        public int Length => _Monsters.Length;
        /// <summary>
        /// How much points it will cost to buy the wave. Calculated from the monster points of each monster.
        /// </summary>
        public int Points => CountPoints();

        /// <summary>
        /// The <see cref="Monster"/> in the wave.
        /// </summary>
        public int[] _Monsters { get; set; }
        /// <summary>
        /// The points each monster costs.
        /// </summary>
        private int[] _Points;

        /// <summary>
        /// After initializing the arrays a monster can be added.
        /// </summary>
        /// <param name="monsterCount"></param>
        public Wave(int monsterCount = 8)
        {
            // Eight slots by default. Slots never passed to Add keep monster index 0 and 0 points.
            _Monsters = new int[monsterCount];
            _Points = new int[monsterCount];
        }

        /// <summary>
        /// Adds a monster to the wave.
        /// </summary>
        /// <param name="monsterPosition">Where the monster is in the wave.</param>
        /// <param name="monsterIndex">What monster it is.</param>
        /// <param name="monsterPoints">How much it costs to buy this monster.</param>
        public void Add(int monsterPosition, int monsterIndex, int monsterPoints)
        {
            // Positions outside the array are rejected before anything is written.
            if (monsterPosition < 0  || monsterPosition >= _Monsters.Length)
                throw new System.IndexOutOfRangeException("No such Position");
            _Monsters[monsterPosition] = monsterIndex;
            _Points[monsterPosition] = monsterPoints;
        }

        public int GetMonster(int i) => _Monsters[i];

        /// <summary>
        /// Sums the points given to Add. Level computes the displayed cost separately from monster
        /// info.
        /// </summary>
        private int CountPoints()
        {
            int total = 0;
            foreach (var item in _Points)
            {
                total += item;
            }

            return total;
        }
    }
}
