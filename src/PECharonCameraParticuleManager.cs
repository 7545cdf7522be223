using UnityEngine;

/// <summary>
/// Full screen wind of Charon's attacks (on the HellWind_all object) : one particle system a direction.
/// </summary>
public class PECharonCameraParticuleManager : MonoBehaviour
{
	public ParticleSystem nord;
	public ParticleSystem est;
	public ParticleSystem sud;
	public ParticleSystem west;

	public void PlayNord()
	{
		Play(nord);
	}

	public void PlayEst()
	{
		Play(est);
	}

	public void PlaySud()
	{
		Play(sud);
	}

	public void PlayWest()
	{
		Play(west);
	}

	private void Play(ParticleSystem wind)
	{
		if (wind != null)
		{
			wind.Play();
		}
	}
}
