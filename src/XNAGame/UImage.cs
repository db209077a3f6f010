/*
 * Adds nothing to UIButton; since UIPage matches exact types, UImage elements on a page get no
 * mouse events.
 */
namespace XNAGame
{
    public class UImage : UIButton
    {
    }
}
