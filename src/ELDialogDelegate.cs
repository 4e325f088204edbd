/// <summary>
/// The owner of an ELDialogView, kept by the dialog as delegate__. The dialog calls nothing
/// through it.
/// </summary>
public interface ELDialogDelegate
{
}
