/*
 * Stores EfwStep items keyed by Name as a directed graph, where each step has a success and a
 * failure action and named next steps. IsValid requires an existing StartStep, valid steps with
 * resolvable next steps, and a success chain from the start that ends at a Success action.
 * GetBestPathVia builds a path from the start, through a chosen step, to a terminating step and
 * caches it per step. Every change to the items or to StartStep clears that cache, and the public
 * members run under mLock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal class EfwFilesGraph
        : KeyedCollection<string, EfwStep>
    {
        /// <summary>
        /// mLock guards StartStep and the path cache. The cache maps a step name to its full path
        /// and must be cleared on every change, because paths depend on the whole graph.
        /// </summary>
        private volatile object mLock = new object();
        private Dictionary<string, List<string>> mBestPathsViaCache = new Dictionary<string, List<string>>();

        private string mStartStep = null;
        public string StartStep
        {
            get
            {
                lock (mLock)
                {
                    return mStartStep;
                }
            }
            set
            {
                lock (mLock)
                {
                    mBestPathsViaCache.Clear();
                    mStartStep = value;
                }
            }
        }

        public bool IsValid()
        {
            lock (mLock)
            {
                if (null == StartStep || !Contains(StartStep))
                {
                    return false;
                }

                foreach (var x in this)
                {
                    if (null == x || !x.IsValid())
                    {
                        return false;
                    }
                    // A next step is only required to exist when its action is not Success, so
                    // terminating branches need no target.
                    if (EfwStepAction.Success != x.FailureAction && !Contains(x.FailureNextStep))
                    {
                        return false;
                    }
                    if (EfwStepAction.Success != x.SuccessAction && !Contains(x.SuccessNextStep))
                    {
                        return false;
                    }
                }

                // Follows success links only, starting from StartStep. The visited set stops the
                // walk on a cycle, so for example A→B→A with no Success action gives false.
                bool success = false;
                HashSet<string> visited = new HashSet<string>(); // just to detect circular references...

                for (string step = StartStep; !success && null != step && !visited.Contains(step); step = this[step].SuccessNextStep)
                {
                    visited.Add(step);

                    var successAction = this[step].SuccessAction;
                    if (EfwStepAction.Success == successAction)
                    {
                        success = true;
                    }
                }

                return success;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException for an invalid graph and KeyNotFoundException for an
        /// unknown step. The result joins the start-to-step leg with the step-to-end leg, and it is
        /// the cached list itself, not a copy.
        /// </summary>
        internal IEnumerable<string> GetBestPathVia(string step)
        {
            lock (mLock)
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException();
                }
                if (!Contains(step))
                {
                    throw new KeyNotFoundException();
                }


                List<string> bestPathVia = null;
                if (!mBestPathsViaCache.TryGetValue(step, out bestPathVia))
                {
                    bestPathVia = new List<string>();

                    var bestPathViaA = GetBestPath(StartStep, step);
                    if (null != bestPathViaA && bestPathViaA.Any())
                    {
                        bestPathVia.AddRange(bestPathViaA);

                        // Targets of the second leg: any step whose success or failure action is
                        // Success.
                        var sources = this.Where(x => EfwStepAction.Success == x.SuccessAction || EfwStepAction.Success == x.FailureAction).Select(x => x.Name);
                        var bestPathViaB = GetBestPath(step, sources);
                        if (bestPathViaB.Any())
                        {
                            // Skip(1) drops the via step, which already ends the first leg.
                            bestPathVia.AddRange(bestPathViaB.Skip(1));
                        }
                        else
                        {
                            // A dead end after the via step yields an empty path, and that empty
                            // path is cached too.
                            bestPathVia.Clear();
                        }
                    }

                    mBestPathsViaCache.Add(step, bestPathVia);
                }

                return bestPathVia;
            }
        }

        //  sort of BFS search...
        private IEnumerable<string> GetBestPath(string from, string to)
        {
            return GetBestPath(from, new string[] { to });
        }

        //  sort of BFS search...
        private IEnumerable<string> GetBestPath(string from, IEnumerable<string> tos)
        {
            List<string> pathA = new List<string>();
            for (string step = from; null != step && !pathA.Contains(step); step = this[step].SuccessNextStep)
            {
                pathA.Add(step);

                // If `from` is itself a target, the result is just [from].
                if (tos.Contains(step))
                {
                    return pathA;
                }

                var successAction = this[step].SuccessAction;
                if (EfwStepAction.Success == successAction)
                {
                    break;
                }
            }


            Dictionary<string, string> pred = new Dictionary<string, string>();
            // The null predecessor of `from` ends the walk back below.
            pred.Add(from, null);

            Queue<string> q = new Queue<string>();
            q.Enqueue(from);

            while (q.Any())
            {
                string current = q.Dequeue();
                if (tos.Contains(current))
                {
                    Stack<string> path = new Stack<string>();
                    // Pushes from the target back to the start, so enumerating the stack yields
                    // start first. For example, pred C→B, B→A, A→null pushes C, B, A and
                    // enumerates A, B, C.
                    for (string step = current; null != step && pred.ContainsKey(step); step = pred[step])
                    {
                        path.Push(step);
                    }
                    return path;
                }

                foreach (string next in NextSteps(current))
                {
                    if (!pred.ContainsKey(next))
                    {
                        q.Enqueue(next);
                        pred.Add(next, current);
                    }
                }
            }

            return new string[0];
        }

        private IEnumerable<string> NextSteps(string stepName)
        {
            return this[stepName].NextSteps();
        }

        /// <summary>
        /// Each change to the items clears the path cache under the lock before the base class
        /// applies it.
        /// </summary>
        protected override void ClearItems()
        {
            lock (mLock)
            {
                mBestPathsViaCache.Clear();
                base.ClearItems();
            }
        }

        protected override void InsertItem(int index, EfwStep item)
        {
            lock (mLock)
            {
                mBestPathsViaCache.Clear();
                base.InsertItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (mLock)
            {
                mBestPathsViaCache.Clear();
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, EfwStep item)
        {
            lock (mLock)
            {
                mBestPathsViaCache.Clear();
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// Items are keyed by Name, so StartStep and next-step references are step names.
        /// </summary>
        protected override string GetKeyForItem(EfwStep item)
        {
            return item.Name;
        }
    }
}
