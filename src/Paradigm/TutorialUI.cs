namespace Paradigm
{
    /// <summary>
    /// Tutorial dialog with one page per game mode.
    /// </summary>
    public class TutorialUI : Manual
    {
        public void CellStep(int page)
        {
            initContent.SwapForest(page);
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
