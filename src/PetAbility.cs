using UnityEngine;
using System.Collections;

public class PetAbility : MonoBehaviour 
{
    public enum PetType
    {
        Red,
        Blue,
        Green,
        Yellow,
        Purple
    }

    public int m_Number;
    public PetBullets[] m_Bullets;
    public GameObject m_DeathObj;

    [HideInInspector]
    public Vector3 m_FixedPos;
    public Vector3 m_ResetPos;
#if !UNITY_EDITOR
    [HideInInspector]
#endif
    public PetType m_Type;
    public int m_BulletsSpeed = 50;

    private double m_Dps;
    private float m_AttackSpeed;

    private int m_Count = 0;
    private float m_TimeCount;

    private Vector3 m_DeathPos;

    private Vector3 m_NewPosition;
    private float[] m_xRange = new float[2];
    private float[] m_yRange = new float[2];

    void Update()
    {
        if (m_TimeCount <= 0)
        {
            m_AttackSpeed = PetForm.instance.GetEvolution(m_Number ) == 0 ? PetForm.instance.GetAttackSpeed(m_Number): PetForm.instance.GetEvoAttackSpeed(m_Number);
            m_Dps = PetForm.instance.GetDps(m_Number) * m_AttackSpeed;
			if (PxTapGameControl.instance.m_NowBakemono != null) {
				if (PxTapGameControl.instance.m_NowBakemono.transform.localPosition.y >= PxTapGameControl.instance.m_NowBakemono.m_FixedPos.y) {
					SetPos ();
				}
			}

            m_Count = Mathf.Abs(1 - m_Count);

            m_TimeCount = m_AttackSpeed;

            if (PxTapGameControl.instance.m_TouchPanel.activeSelf)
            {
                //如果是觸控技能就原地射擊
                if (!PxTapGameControl.instance.m_PetASaddSkill)
                {
                    m_Bullets[m_Count].transform.localPosition = new Vector3(0, 0.76f, -0.9f);
                    m_Bullets[m_Count].OpenBullets();
                    m_Bullets[m_Count].Shot(m_Dps, m_AttackSpeed, m_BulletsSpeed);
                }
                //否則攻擊要隨機到處跑跑
                else
                {
                    GFX _Laser = null;

                    if (m_Type == PetType.Red)
                        _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_R");
                    else if (m_Type == PetType.Blue)
                        _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_B");
                    else if (m_Type == PetType.Green)
                        _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_G");
                    else if (m_Type == PetType.Yellow)
                        _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_Y");
                    else
                        _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_RB");


                    GFX _Boom = ObjectPool.instance.GetObj<GFX>("PetLaser_HIT");
                    _Laser.Setup(this.transform.position);
                    _Boom.Setup(PxTapGameControl.instance.m_NowBakemono.transform.position);
                    _Laser.transform.localRotation = this.transform.localRotation;
                    //Ｄｐｓ輸出
                    PxTapGameControl.instance.m_NowBakemono.Damage(1, m_Dps, 1, false, false, false, false);
                    PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.HP;
                    PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP);


					m_NewPosition = new Vector3(UnityEngine.Random.Range(m_xRange[0], m_xRange[1]), UnityEngine.Random.Range(m_yRange[0], m_yRange[1]));
                }
            }
            else
            {
                //如果不是出戰寵技能時，要癟下去
                if (!PxTapGameControl.instance.m_PetASaddSkill)
                    return;
                //如果出戰寵技能時，怪物出現時要癟下去
				if (PxTapGameControl.instance.m_NowBakemono != null)
				{
					if (PxTapGameControl.instance.m_NowBakemono.transform.localPosition.y >= PxTapGameControl.instance.m_NowBakemono.m_FixedPos.y)
					{
						return;
					}
				}


                GFX _Laser = null;

                if (m_Type == PetType.Red)
                    _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_R");
                else if (m_Type == PetType.Blue)
                    _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_B");
                else if (m_Type == PetType.Green)
                    _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_G");
                else if (m_Type == PetType.Yellow)
                    _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_Y");
                else
                    _Laser = ObjectPool.instance.GetObj<GFX>("PetLaser_RB");


                GFX _Boom = ObjectPool.instance.GetObj<GFX>("PetLaser_HIT");
                _Laser.Setup(this.transform.position);
				if (PxTapGameControl.instance.m_NowBakemono != null)
				{
					_Boom.Setup(PxTapGameControl.instance.m_NowBakemono.transform.position);
				}
                _Laser.transform.localRotation = this.transform.localRotation;

                m_NewPosition = new Vector3(UnityEngine.Random.Range(m_xRange[0], m_xRange[1]), UnityEngine.Random.Range(m_yRange[0], m_yRange[1]));
            }
        }
        else
        {
            m_TimeCount -= Time.deltaTime;

            //移動的感覺
            if (PxTapGameControl.instance.m_PetASaddSkill)
            {
                if (this.transform.localPosition != m_NewPosition)
                {
                    float t = Mathf.Max(0.9f - m_TimeCount / m_AttackSpeed, 0.01f);
                    this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, m_NewPosition, t);
					if (PxTapGameControl.instance.m_NowBakemono != null) {
						if (PxTapGameControl.instance.m_NowBakemono.transform.localPosition.y >= PxTapGameControl.instance.m_NowBakemono.m_FixedPos.y) {
							SetPos ();
						}
					}
                }
            }
            else if (this.transform.localPosition != m_ResetPos)
            {
                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, m_ResetPos, 0.2f);
                if (PxTapGameControl.instance.m_NowBakemono != null)
                {
                    if (PxTapGameControl.instance.m_NowBakemono.transform.localPosition.y >= PxTapGameControl.instance.m_NowBakemono.m_FixedPos.y)
                    {
                        SetPos();
                    }
                }
            }

            
        }
    }


    //朝著怪物的方向旋轉
    public void SetPos()
    {
	
		if (PxTapGameControl.instance.m_NowBakemono == null)
				return;
		
		float _angle = 57.29578f*Mathf.Atan((transform.position.y - PxTapGameControl.instance.m_NowBakemono.transform.position.y)/(transform.position.x - PxTapGameControl.instance.m_NowBakemono.transform.position.x));
        //因為有90的偏移量，所以要補回來
        if ((transform.position.x - PxTapGameControl.instance.m_NowBakemono.transform.position.x) < 0)
        {
            _angle -= 90f;
        }
        else
        {
            _angle += 90f;
        }
        this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, _angle);
    }

    //設定基本值
    public void Init()
    {
        this.transform.localPosition = m_ResetPos;
        m_FixedPos = this.transform.position;

        m_DeathPos = m_DeathObj.transform.position;
        m_xRange[0] = 0 - PxTapGameControl.instance.m_Clontrol.m_PetASUI.width / 2;
        m_xRange[1] = PxTapGameControl.instance.m_Clontrol.m_PetASUI.width / 2;
        m_yRange[0] = 80f - PxTapGameControl.instance.m_Clontrol.m_PetASUI.height / 2;
        m_yRange[1] = 80f + PxTapGameControl.instance.m_Clontrol.m_PetASUI.height / 2;

        m_NewPosition = new Vector3(UnityEngine.Random.Range(m_xRange[0], m_xRange[1]), UnityEngine.Random.Range(m_yRange[0], m_yRange[1])); 
    }

    //開啟寵物圖片
    public void OpenPet(int i_State)
    {
        if (i_State == 0 || i_State == 3)
            return;
        this.transform.position = m_FixedPos;

        if (i_State == 1)
        {
            GFX _obj = ObjectPool.instance.GetObj<GFX>("Summon");
            if (_obj != null)
            {
                _obj.Setup(this.transform.position);
            }
            m_TimeCount = m_AttackSpeed;
        }

        if (i_State == 4)
        {
            GFX _obj = ObjectPool.instance.GetObj<GFX>("Rebirth");
            if (_obj != null)
            {
                _obj.Setup(this.transform.position);
            }
            m_TimeCount = m_AttackSpeed;
            PetForm.instance.m_RebornTime[m_Number] = string.Empty;
            PetForm.instance.m_State[m_Number] = 1;

        }
        this.gameObject.SetActive(true);
        SetPos();
    }

    //寵物死亡狀態(會關掉子彈之類的)
    public void DeathPet()
    {
        m_Bullets[0].CloseBullets();
        m_Bullets[1].CloseBullets();
        m_TimeCount = 50f;
        StartCoroutine(DeathMove());
    }

    //等級提升
    public void PetLevelUP()
    {
        GFX _obj = ObjectPool.instance.GetObj<GFX>("LevelUP");
        if(_obj != null)
        {
            _obj.Setup(this.transform.position);
        }
    }

    //寵物關閉
    public void ClosePet()
    {
        this.gameObject.SetActive(false);
    }

    //死亡動畫
    IEnumerator DeathMove()
    {
        float _Timer = 0;

        while (_Timer <= 1.0f)
        {
            this.gameObject.transform.position = Vector3.Lerp(this.transform.position, m_DeathPos, _Timer);
            this.gameObject.transform.localScale = new Vector3(20 * (1 - _Timer) * 0.8f, 20 * (1 - _Timer) * 0.8f, 20 * (1 - _Timer) * 0.8f);
            this.gameObject.transform.Rotate(0f, 0f, 270f * _Timer);

            yield return new WaitForEndOfFrame();
            _Timer += Time.deltaTime * 0.6f;
        }

        this.gameObject.SetActive(false);
        this.gameObject.transform.localScale = new Vector3(20, 20, 20);
    }
}
