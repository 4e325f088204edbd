/*
 * Keeps a lazily created shared instance along with maps for delegates, textures and downloads.
 * removeAllDelegates empties the delegate and in-progress maps when they exist and leaves the
 * texture maps alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCProfileImageManager
{
	private ELMapI delegateInfoMap_;

	private int tag_;

	private ELMap texturesMap_;

	private ELMap tempBitmaps_;

	private ELMap downloadInprogressMap_;

	private static SCProfileImageManager sharedInstance_;

	public SCProfileImageManager sharedInstance(bool createInstanceIfNull)
	{
		if (createInstanceIfNull && sharedInstance_ == null)
		{
			sharedInstance_ = new SCProfileImageManager();
		}
		return sharedInstance_;
	}

	private void removeAllDelegates()
	{
		if (delegateInfoMap_ != null)
		{
			delegateInfoMap_.emptyMap();
		}
		if (downloadInprogressMap_ != null)
		{
			downloadInprogressMap_.emptyMap();
		}
	}
}
