// Stand-in for BusinessObjects.Enterprise.Desktop, the Web Intelligence document objects of
// Enterprise XI: only the members that the library calls, plus what its tests and example need.
// Collections count from 1.
using System.Collections.ObjectModel;

using CrystalDecisions.Enterprise;

namespace BusinessObjects.Enterprise.Desktop
{
    public class PromptValues : Collection<object>
    {
        public new object this[int index] { get { return base[index - 1]; } }
    }

    public class WebiPrompt
    {
        public string Name { get; set; }
        public PromptValues Values { get; } = new PromptValues();
    }

    public class WebiPrompts : Collection<WebiPrompt>
    {
        public new WebiPrompt this[int index] { get { return base[index - 1]; } }
    }

    public class Webi
    {
        public ProcessingInfo ProcessingInfo { get; } = new ProcessingInfo();
    }
}
