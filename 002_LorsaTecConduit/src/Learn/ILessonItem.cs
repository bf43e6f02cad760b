/*
 * Read-only view of a lesson item: its two titles and its tag strings.
 */
using System.Collections.Generic;


namespace LorsaTec.Conduit.Learn
{
    internal interface ILessonItem
    {
        string Title { get; }

        string WorkingTitle { get; }

        IReadOnlyCollection<string> Tags { get; }
    }
}
