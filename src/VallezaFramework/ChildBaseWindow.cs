namespace VallezaFramework
{
    /// <summary>
    /// A window inside another, such as one entry of a list.
    /// </summary>
    public abstract class ChildBaseWindow : BaseWindow
    {
        public int itemIndex;

        public virtual void InitData(int itemIndexValue, string content)
        {
            itemIndex = itemIndexValue;
        }

        public virtual void OnSelect()
        {
        }

        public virtual void OnUnSelect()
        {
        }
    }
}
