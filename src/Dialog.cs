using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the dialogs. DialogController.GetDialog makes them; Close hides one and lets it go a
/// moment later, so it counts as showing until then.
/// </summary>
public class Dialog : MonoBehaviour
{
	public Text title;
	public Text message;
	public bool allowEscape = true;
	private bool closing;

	protected virtual void Start()
	{
	}

	protected void Update()
	{
		if (allowEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.Current == this)
		{
			Close();
		}
	}

	public void Close()
	{
		if (closing)
		{
			return;
		}
		closing = true;
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.SetTrigger("hide");
		}
		StartCoroutine(CompleteClose());
	}

	private IEnumerator CompleteClose()
	{
		yield return new WaitForSeconds(0.3f);
		OnDialogCompleteClosed();
	}

	/// <summary>
	/// Runs when the close has finished: the controller lets the dialog go and it is destroyed.
	/// </summary>
	public virtual void OnDialogCompleteClosed()
	{
		DialogController.instance.OnDialogClosed(this);
		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
	}
}
