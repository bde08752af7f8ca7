/*
 * Scales this transform to the main camera's orthographic size, using step tables for a big ball,
 * a small ball and an XP element. At an aspect of 1.777 or more (about 16:9), all three use the
 * shorter Update16_9 table instead. Each table tests thresholds from largest to smallest and the
 * first match wins, so the order of the branches matters. Camera.main must exist when any of these
 * methods is called.
 */
using UnityEngine;

public class FixedFont : MonoBehaviour {

	public void SetBigBall()
	{
		// An aspect of exactly 16:9 (1.7778) passes this test.
		if (Camera.main.aspect >= 1.777f)
		{
			Update16_9();
			return;
		}

		// A size of 13.0 fails 13.05 and passes 12.75, which gives a scale of 1.
		if (Camera.main.orthographicSize >= 16.5f)
			transform.localScale = 1.7f * Vector3.one;
		else if (Camera.main.orthographicSize >= 14.5f)
			transform.localScale = 1.4f * Vector3.one;
		else if (Camera.main.orthographicSize >= 14.1f)
			transform.localScale = 1.25f * Vector3.one;
		else if (Camera.main.orthographicSize >= 13.05)
			transform.localScale = 1.17f * Vector3.one;
		else if (Camera.main.orthographicSize >= 12.75f)
			transform.localScale = 1f * Vector3.one;
		else if (Camera.main.orthographicSize >= 11.85f)
			transform.localScale = 0.995f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 11.20f)
			transform.localScale = 0.915f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 10.25f)
			transform.localScale = 0.845f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 9.3f)
			transform.localScale = 0.775f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 8.1f)
			transform.localScale = 0.675f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 6.55)
			transform.localScale = 0.55f * Vector3.one; 
		else
			transform.localScale = 0.45f * Vector3.one;
	}

    public void Update16_9()
    {
        // Below size 12 no branch matches, so the scale is left as it was.
        if (Camera.main.orthographicSize >= 16f)
                transform.localScale = 1.37f * Vector3.one; 
        else if (Camera.main.orthographicSize >= 15.5f)
            transform.localScale = 1.25f * Vector3.one;
        else if (Camera.main.orthographicSize >= 13.2f)
            transform.localScale = 1.05f * Vector3.one; 
        else if (Camera.main.orthographicSize >= 12f) 
            transform.localScale = 0.90f * Vector3.one;
    
    }

	public void SetSmallBall()
	{
		if (Camera.main.aspect >= 1.777f)
		{
			Update16_9();
			return;
		}
		// A size of 14.75 fails 14.8 and passes 14.7, which gives a scale of 1.6.
		if (Camera.main.orthographicSize >= 16f)
			transform.localScale = 1.8f * Vector3.one;
		else if (Camera.main.orthographicSize >= 14.8f)
			transform.localScale = 1.7f * Vector3.one;
		else if (Camera.main.orthographicSize >= 14.7f)
			transform.localScale = 1.6f * Vector3.one;
		else if (Camera.main.orthographicSize >= 14.5)
			transform.localScale = 1.5f * Vector3.one;
		else if (Camera.main.orthographicSize >= 13.9)
			transform.localScale = 1.4f * Vector3.one;
		else if (Camera.main.orthographicSize >= 13.5f) 
			transform.localScale = 1.3f * Vector3.one;
		else if (Camera.main.orthographicSize >= 13.05f)
			transform.localScale = 1.2f * Vector3.one;
		else if (Camera.main.orthographicSize >= 11.9f)
			transform.localScale = 0.995f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 11.45f)
			transform.localScale = 0.915f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 10.85f)
			transform.localScale = 0.875f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 9.95f)
			transform.localScale = 0.825f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 8.6f)
			transform.localScale = 0.675f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 7.8)
			transform.localScale = 0.575f * Vector3.one; 
		else if (Camera.main.orthographicSize >= 6f)
			transform.localScale = 0.475f * Vector3.one; 
		else
			transform.localScale = 0.375f * Vector3.one;
	}

	public void SetXP()
	{
		if (Camera.main.aspect >= 1.777f)
		{
			Update16_9();
			return;
		}
		// A size of 11 falls through to the 10.48 step, which gives a scale of 0.39. Anything
		// below 7.1 gets 0.23.
		if (Camera.main.orthographicSize >= 16.36f)
			transform.localScale = 0.61f * Vector3.one;

		else if (Camera.main.orthographicSize >= 15.11f)
			transform.localScale = 0.55f * Vector3.one;

		else if (Camera.main.orthographicSize >= 14.1f)
			transform.localScale = 0.51f * Vector3.one;

		else if (Camera.main.orthographicSize >= 13.2f)
			transform.localScale = 0.47f * Vector3.one;

		else if (Camera.main.orthographicSize >= 12.06f)
			transform.localScale = 0.44f * Vector3.one; 

		else if (Camera.main.orthographicSize >= 10.48f)
			transform.localScale = 0.39f * Vector3.one;

		else if (Camera.main.orthographicSize >= 9.31)
			transform.localScale = 0.36f * Vector3.one; 

		else if (Camera.main.orthographicSize >= 7.1)
			transform.localScale = 0.34f * Vector3.one;
		else
			transform.localScale = 0.23f * Vector3.one;
	}


}
