using UnityEngine;

public class PaimengVoice : MonoBehaviour
{
	private void Start()
	{
		base.InvokeRepeating("Check", 5f, 5f);
	}

	private void Check()
	{
		if (this.active)
		{
			return;
		}
		if ((this.target.position - base.transform.position).magnitude > 20f)
		{
			this.active = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (this.active)
		{
			// Wraps to the first clip after the last one; clips must not be empty.
			if (this.count >= this.clips.Length)
			{
				this.count -= this.clips.Length;
			}
			this.aSour.PlayOneShot(this.clips[this.count]);
			this.count++;
			// Stays silent until Check finds the target over 20 units away.
			this.active = false;
		}
	}

	public Transform target;

	public AudioClip[] clips;

	public AudioSource aSour;

	private int count;

	private bool active = true;
}
