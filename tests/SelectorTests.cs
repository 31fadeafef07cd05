/*
 * Checks how Selector picks entities. Each test scripts pointer positions and mouse clicks on the
 * application's UserInterfaceManager, then runs a single or multiple pick and asserts on what
 * comes back. The input is always scripted first, and the pick runs afterwards against it. Ctrl is
 * held through the imported SetKeyState and released in a finally block.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Inventor;
using MELDERIA.TubePipe.Selection;
using Xunit;

public class SelectorTests
{
    /// <summary>
    /// Win32 virtual-key code for the Ctrl key.
    /// </summary>
    private const int VK_CONTROL = 0x11;
    /// <summary>
    /// Admits every entity, so only the callback decides what a pick accepts.
    /// </summary>
    private static readonly SelectionFilterEnum[] Filters = { SelectionFilterEnum.kAllEntitiesFilter };
    /// <summary>
    /// xUnit builds a new instance for each test, so scripted input never carries over between
    /// tests.
    /// </summary>
    private readonly Application application = new Application();
    private readonly object accepted = new object();

    /// <summary>
    /// Sets the key state that the keyboard stand-in (stubs/user32) answers GetKeyState with.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern void SetKeyState(int keyCode, short state);

    /// <summary>
    /// Reference equality, so only the one accepted instance passes.
    /// </summary>
    private bool Accept(object entity) => entity == accepted;

    [Fact]
    public void SinglePick_TakesOnlyAnEntityTheCallbackAccepts()
    {
        // The first click lands on an object that Accept rejects, so the pick has to skip it and
        // take the second click.
        application.UserInterfaceManager.UserPointsAt(new object());
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kLeftMouseButton);
        application.UserInterfaceManager.UserPointsAt(accepted);
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kLeftMouseButton);

        Assert.Same(accepted, new Selector(application).GetFirstSelection(Filters, "Pick a pipe", Accept));
    }

    [Fact]
    public void RightClick_CancelsThePick()
    {
        application.UserInterfaceManager.UserPointsAt(accepted);
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kRightMouseButton);
        // Without the cancel, this left click would pick the accepted entity, so a null result
        // shows the right click ended the pick.
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kLeftMouseButton);

        Assert.Null(new Selector(application).GetFirstSelection(Filters, "Pick a pipe", Accept));
    }

    [Fact]
    public void MultiplePick_StaysOpenWhileCtrlIsHeld()
    {
        object second = new object();
        application.UserInterfaceManager.UserPointsAt(accepted);
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kLeftMouseButton);
        application.UserInterfaceManager.UserPointsAt(second);
        application.UserInterfaceManager.UserClicks(MouseButtonEnum.kLeftMouseButton);

        // GetKeyState reports a held key through the high bit; 0x8000 does not fit in a short,
        // hence unchecked.
        SetKeyState(VK_CONTROL, unchecked((short)0x8000));
        try
        {
            ObjectsEnumerator selections = new Selector(application).GetSelections(Filters, "Pick pipes", entity => true);
            // Both picks come back in click order.
            Assert.Equal(new[] { accepted, second }, selections.Cast<object>());
        }
        finally
        {
            // Runs even if an assert fails, so Ctrl is not left held for later tests.
            SetKeyState(VK_CONTROL, 0);
        }
    }
}
