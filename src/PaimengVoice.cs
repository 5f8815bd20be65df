/*
 * Plays the next clip in turn when a 2D trigger is entered, then stays silent until a five-second
 * check finds the target over 20 units away.
 */
using UnityEngine;

public class PaimengVoice : MonoBehaviour
{
	private void Start()
	{
		InvokeRepeating("Check", 5f, 5f);
	}

	private void Check()
	{
		if (active)
		{
			return;
		}
		if ((target.position - transform.position).magnitude > 20f)
		{
			active = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (active)
		{
			// Wraps the index to loop the clips; with 3 clips, count 3 becomes 0.
			if (count >= clips.Length)
			{
				count -= clips.Length;
			}
			aSour.PlayOneShot(clips[count]);
			count++;
			active = false;
		}
	}

	public Transform target;

	public AudioClip[] clips;

	public AudioSource aSour;

	private int count;

	private bool active = true;
}
