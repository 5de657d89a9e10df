/*
 * Parameterless click callback signature, with no sender or arguments passed.
 */
namespace Bratera.Mobile
{
    public delegate void OnClickEventHandler();
}
