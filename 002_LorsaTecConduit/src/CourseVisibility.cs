namespace LorsaTec.Conduit
{
    // DO NOT CHANGE THE ORDER OF THESE!  They are order dependent to match the full Generator version of the enum.
    public enum CourseVisibility
    {
        Unset,
        Show,
        Hide
    }
}
