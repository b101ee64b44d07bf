/*
 * Tests the experiment runner. The Use delegate gives the result and the Try delegate runs beside
 * it. Compare judges the two results, and the publisher records each run as a finding with its
 * name and whether the results matched.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CyvoFen.Toolbox.Scientist;
using CyvoFen.Toolbox.Scientist.Publishers;
using Xunit;

namespace Backend.Tests
{
    public class ScientistTests
    {
        [Fact]
        public void Experiment_ReturnsControlAndPublishesMismatch()
        {
            var publisher = new InMemoryPublisher();
            var lab = new Laboratory { Publisher = publisher };

            var result = lab.Experiment<int>("sum", d =>
            {
                d.Use(() => 2 + 2);
                d.Try(() => 5);
                d.Compare((a, b) => a == b);
            });

            // The control's 4 is returned although the candidate gave 5; the mismatch shows only
            // in the finding.
            Assert.Equal(4, result);
            var finding = publisher.Findings.Single();
            Assert.Equal("sum", finding.ExperimentName);
            Assert.False(finding.Matched);
        }

        [Fact]
        public void Experiment_CandidateFailureDoesNotReachCaller_ControlFailureDoes()
        {
            var publisher = new InMemoryPublisher();
            var lab = new Laboratory { Publisher = publisher };

            // The candidate's exception stays inside the runner, and the caller gets the control's
            // 1.
            Assert.Equal(1, lab.Experiment<int>("candidate throws", d =>
            {
                d.Use(() => 1);
                d.Try(() => throw new InvalidOperationException());
                d.Compare((a, b) => a == b);
            }));
            // A throwing control passes its own exception out, yet both runs are still published,
            // hence two findings.
            Assert.Throws<ArgumentException>(() => lab.Experiment<int>("control throws", d =>
            {
                d.Use(() => throw new ArgumentException());
                d.Try(() => 1);
                d.Compare((a, b) => a == b);
            }));
            Assert.Equal(2, publisher.Findings.Count);
        }

        [Fact]
        public void Experiment_WithoutComparer_IsRefusedBeforeRunning()
        {
            var ran = false;
            // Without Compare the runner throws before any delegate runs, which the ran flag
            // shows.
            Assert.Throws<InvalidOperationException>(() => new Laboratory().Experiment<int>("incomplete", d =>
            {
                d.Use(() => { ran = true; return 1; });
                d.Try(() => 1);
            }));
            Assert.False(ran);
        }

        [Fact]
        public async Task ExperimentAsync_ReturnsControl()
        {
            var publisher = new InMemoryPublisher();
            var lab = new Laboratory { Publisher = publisher };

            var result = await lab.ExperimentAsync<string>("async", d =>
            {
                d.Use(() => Task.FromResult("a"));
                d.Try(() => Task.FromResult("a"));
                d.Compare((a, b) => a == b);
            });

            Assert.Equal("a", result);
            // Equal results from both tasks give a matched finding.
            Assert.True(publisher.Findings.Single().Matched);
        }
    }
}
