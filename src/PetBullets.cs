/*
 * Moves a pet bullet upward each frame. Once it has covered the distance measured at firing, it
 * deals one hit to the current monster and shuts itself off. Shot records damage and speeds,
 * measures the distance to PxTapGameControl.instance.m_NowBakemono (which must be non-null), and
 * arms the bullet.
 */
using UnityEngine;
using System.Collections;

public class PetBullets : MonoBehaviour
{
    public GFX m_Boom;

    private float m_Distance;
    private float m_DisCount;
    private double m_Dps;
    private float m_Speed;
    private bool m_isGO = false;
    private int m_BulletsSpeed;
	private bool updating = false;
	private bool needClose = false;
	/// <summary>
	/// Shared by all bullets, so another bullet cannot enter BakemonoisDeath while one call is
	/// still running.
	/// </summary>
	static  private bool  bossKill=false;
	

    void Update()
    {
		if (updating) {
			return;
		}
        // Per-frame step: distance 5, speed 1 and bullet speed 50 give 0.1, so m_DisCount reaches
        // 0 after about 50 frames.
        float _speed = m_Distance / (m_Speed * m_BulletsSpeed);

        if (this.transform.name == "PT036_BULEFF036" || this.transform.name == "PT024_BULEFF")//全畫面特效 手機專用
            this.transform.localPosition = new Vector3(0, 2.3f, -0.9f);
        else
            this.transform.localPosition = new Vector3(0, this.transform.localPosition.y + _speed * 30, -0.9f);

        m_DisCount -= _speed;

		if (m_isGO && PxTapGameControl.instance.m_TouchPanel.activeSelf) {
			updating = true;
            //近距離彈幕打到就發炮
            if (m_DisCount <= 0)
            {
                if (PxTapGameControl.instance.m_NowBakemono != null && PxTapGameControl.instance.m_NowBakemono.HP > 0)
                {
                    PxTapGameControl.instance.m_NowBakemono.Damage(1,m_Dps, 1, false, false, false, false);
                    PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.HP;
                    if (!bossKill)
                    {
                        bossKill = true;
                        PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP);
                        bossKill = false;
                    }
                }
                m_isGO = false;
                if(!needClose)
                    needClose = true;
            }
			updating = false;
        }
        else
        {
            // An unarmed bullet, or any bullet while the touch panel is hidden, closes in this
            // same frame.
            needClose = true;
        }

		if (needClose) {
			StartCoroutine (CloseBulletsDelay ());
			needClose = false;
		}
    }

	/// <summary>
	/// Plays the hit effect at the bullet, or at the effect's own position for the full-screen
	/// variant, then deactivates the bullet before the first yield.
	/// </summary>
	IEnumerator CloseBulletsDelay()
	{
		if (m_Boom != null)
		{
			if (this.transform.name != "PT036_BULEFF036")
			{
				m_Boom.Setup(this.transform.position);
			}
			else
			{
				m_Boom.Setup(m_Boom.transform.position);
			}
		}
		CloseBullets();
		yield return null;
	}

    public void Shot(double i_dps, float i_speed, int i_bullesspeed)
    {
        m_Dps = i_dps;
        m_Speed = i_speed;
        m_BulletsSpeed = i_bullesspeed;

        m_Distance = Vector3.Distance(PxTapGameControl.instance.m_NowBakemono.transform.position, this.transform.position);
        m_DisCount = m_Distance;
        m_isGO = true;
    }

    public void OpenBullets()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseBullets()
    {
        this.gameObject.SetActive(false);
    }
}
