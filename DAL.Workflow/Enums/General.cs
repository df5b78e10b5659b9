namespace DAL.Workflow.Enums.General
{
    /// <summary>The codes of the overtime types: morning, evening after, evening before, open law.</summary>
    public enum تعیین_عنوان_اضافه_کار
    {
        صبح = 1,
        عصر_پس = 2,
        عصر_قبل = 3,
        قانونمند = 4
    }
}
