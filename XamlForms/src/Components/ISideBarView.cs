namespace XamlForms.Components
{
    /// <summary>
    /// A view that can stand in the side bar.
    /// </summary>
    public interface ISideBarView
    {
    }
}
