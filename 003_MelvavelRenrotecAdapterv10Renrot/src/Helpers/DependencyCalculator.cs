using System;
using System.Collections.Generic;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators;
using QuikGraph;
using QuikGraph.Algorithms;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.Helpers
{
    /// <summary>
    /// Orders the table populators so that each runs after every populator its [DependsOn]
    /// attributes name.
    /// </summary>
    internal class DependencyCalculator
    {
        private readonly List<TablePopulator> _populators = new List<TablePopulator>();

        public void Add(TablePopulator populator)
        {
            _populators.Add(populator);
        }

        /// <summary>
        /// A dependency on a populator that was not added, or a cycle, throws.
        /// </summary>
        public IList<TablePopulator> GetCalculationOrder()
        {
            var graph = new AdjacencyGraph<TablePopulator, Edge<TablePopulator>>();
            graph.AddVertexRange(_populators);

            foreach (var populator in _populators)
            {
                foreach (DependsOnAttribute dependsOn in populator.GetType().GetCustomAttributes(typeof(DependsOnAttribute), false))
                {
                    var parent = _populators.FirstOrDefault(p => p.GetType() == dependsOn.TablePopulator);
                    if (parent == null)
                    {
                        throw new InvalidOperationException(string.Format("{0} depends on {1}, which was not added.", populator.GetType().Name, dependsOn.TablePopulator.Name));
                    }
                    graph.AddEdge(new Edge<TablePopulator>(parent, populator));
                }
            }

            return graph.TopologicalSort().ToList();
        }
    }
}
