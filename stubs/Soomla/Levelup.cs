// Stand-in replacement for the Soomla Levelup library: worlds, levels, scores and gates kept in memory.
using System.Collections.Generic;

namespace Soomla.Levelup {

    public class World {
        private bool completed;

        /// <summary>
        /// The missions argument is ignored here; Soomla's World keeps it as the world's missions.
        /// </summary>
        public World(string id, Gate gate, Dictionary<string, World> innerWorlds, Dictionary<string, Score> scores, List<object> missions) {
            ID = id;
            Gate = gate;
            InnerWorldsMap = new OrderedDictionary<string, World>();
            Scores = new OrderedDictionary<string, Score>();
            if (innerWorlds != null) {
                foreach (World world in innerWorlds.Values) {
                    AddInnerWorld(world);
                }
            }
            if (scores != null) {
                foreach (Score score in scores.Values) {
                    AddScore(score);
                }
            }
        }

        public string ID { get; }
        public World ParentWorld { get; private set; }
        public Gate Gate { get; set; }
        public OrderedDictionary<string, World> InnerWorldsMap { get; }
        public OrderedDictionary<string, Score> Scores { get; }

        public void AddInnerWorld(World world) {
            world.ParentWorld = this;
            InnerWorldsMap[world.ID] = world;
        }

        public World GetInnerWorldAt(int index) {
            return InnerWorldsMap.GetAt(index).Value;
        }

        public void AddScore(Score score) {
            Scores[score.ID] = score;
        }

        public bool IsCompleted() {
            return completed;
        }

        /// <summary>
        /// Only the flag changes here; Soomla's World stores it and raises a world-completed event.
        /// </summary>
        public void SetCompleted(bool completed) {
            this.completed = completed;
        }

        // Sums the record at position scoreIndex of every level below this world; -1 records count as nothing.
        public double SumAllInnerWorldsRecords(int scoreIndex) {
            double sum = 0;
            foreach (World world in InnerWorldsMap.Values) {
                if (world is Level && scoreIndex >= 0 && scoreIndex < world.Scores.Count) {
                    double record = world.Scores.GetAt(scoreIndex).Value.Record;
                    if (record != -1) {
                        sum += record;
                    }
                }
                sum += world.SumAllInnerWorldsRecords(scoreIndex);
            }
            return sum;
        }
    }

    public class Level : World {
        public int globalIndex;

        public Level(string id) : base(id, null, null, null, null) {
        }

        public bool CanStart() {
            return Gate == null || Gate.IsOpen();
        }

        /// <summary>
        /// Only scores and completion change here, and no prior Start is needed; Soomla's Level.End
        /// also records the play count and the play's duration.
        /// </summary>
        public void End(bool completed) {
            foreach (Score score in Scores.Values) {
                score.Reset(true);
            }
            if (completed) {
                SetCompleted(true);
            }
        }
    }

    public class Score {
        public Score(string id, string name, bool higherBetter) {
            ID = id;
            Name = name;
            HigherBetter = higherBetter;
            Record = -1;
            TempScore = -1;
        }

        public string ID { get; }
        public string Name { get; }
        public bool HigherBetter { get; }
        // -1 means no record yet.
        public double Record { get; private set; }
        // -1 means no temp score yet.
        public double TempScore { get; private set; }

        public void SetTempScore(double score, bool onlyIfBetter) {
            if (onlyIfBetter && TempScore != -1 && !IsBetter(score, TempScore)) {
                return;
            }
            TempScore = score;
        }

        /// <summary>
        /// TempScore goes back to -1 here; Soomla's Score resets it to its start value, which is
        /// zero unless set.
        /// </summary>
        public void Reset(bool save) {
            if (save && TempScore != -1 && (Record == -1 || IsBetter(TempScore, Record))) {
                Record = TempScore;
            }
            TempScore = -1;
        }

        private bool IsBetter(double score, double than) {
            return HigherBetter ? score > than : score < than;
        }
    }

    public abstract class Gate {
        protected Gate(string id) {
            ID = id;
        }

        public string ID { get; }

        public abstract bool IsOpen();
    }

    public class WorldCompletionGate : Gate {
        private readonly string associatedWorldId;

        public WorldCompletionGate(string id, string associatedWorldId) : base(id) {
            this.associatedWorldId = associatedWorldId;
        }

        public override bool IsOpen() {
            World world = SoomlaLevelUp.GetWorld(associatedWorldId);
            return world != null && world.IsCompleted();
        }
    }

    public class GatesListAND : Gate {
        private readonly List<Gate> gates;

        public GatesListAND(string id, List<Gate> gates) : base(id) {
            this.gates = gates ?? new List<Gate>();
        }

        public override bool IsOpen() {
            foreach (Gate gate in gates) {
                if (!gate.IsOpen()) {
                    return false;
                }
            }
            return true;
        }
    }

    public static class SoomlaLevelUp {
        public static World InitialWorld { get; set; }

        public static void Initialize(World initialWorld) {
            InitialWorld = initialWorld;
        }

        public static World GetWorld(string id) {
            return Find(InitialWorld, id);
        }

        private static World Find(World world, string id) {
            if (world == null) {
                return null;
            }
            if (world.ID == id) {
                return world;
            }
            foreach (World inner in world.InnerWorldsMap.Values) {
                World found = Find(inner, id);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }
}
