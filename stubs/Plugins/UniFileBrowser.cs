// Stands in for UniFileBrowser (a third-party file dialog asset): the open browser is UniFileBrowser.use.
using UnityEngine;

public class UniFileBrowser : MonoBehaviour
{
	public static UniFileBrowser use;

	public virtual void Awake()
	{
		use = this;
	}
}
