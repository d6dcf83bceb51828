/*
 * A monster on the battlefield. SetData gives it HP and a money reward. Damage from the hero or a
 * partner lowers that HP and may land a critical hit. Death plays the pooled death effect, floats
 * the reward and hides the monster. Init starts it hidden, and Open shows it at normal scale,
 * which undoes the turn that Nigeru applies.
 */
using UnityEngine;

// 魔物
public class Bakemono : MonoBehaviour
{
	public Vector3 m_FixedPos;
	public bool m_isBoss;
	public bool m_isMoneybakemono;
	[HideInInspector]
	public float m_BossAttackProbability;

	public double HP { get; set; }

	private double m_Money;

	public void Init()
	{
		Close();
	}

	public void Open()
	{
		transform.localScale = Vector3.one;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetData(int i_type, double i_hp, double i_money)
	{
		HP = i_hp;
		m_Money = i_money;
	}

	// i_type 0:主角 1:夥伴, i_crit 可暴擊, 其餘為飄字顏色: 咚咚 / 觸控新攻擊 / 滑動新攻擊
	public void Damage(int i_type, double i_damage, float i_multiple, bool i_crit, bool i_tonton, bool i_touch, bool i_slide)
	{
		// A monster already at or below 0 HP gets no damage, no crit count and no float text.
		if (HP <= 0)
		{
			return;
		}
		double _damage = i_damage * i_multiple;
		// The hero's and pet's crit are treated as fractions and scaled to percent; the other
		// bonuses are already percents. For example, 0.02 + 0.01 gives 3, plus 2 + 1 + 0 gives 6,
		// and 6 / 100 is a 6% chance.
		float _crit = ((PxTapGameControl.instance.m_Crit + PetForm.instance.GetPetSkillCrit()) * 100f + ArtifactForm.instance.m_Crit + EquipmentForm.GetCrity() + SoulEquipmentForm.GetCrity()) / 100f;
		bool _isCrit = i_crit && Random.value < _crit;
		if (_isCrit)
		{
			// The base crit multiplier is raised by the summed percent bonuses: a base of 2 with
			// 50% of bonuses deals ×3.
			_damage *= PxTapGameControl.instance.m_CritDamage * (1f + (ArtifactForm.instance.m_CritDamage + PetForm.instance.GetPetSkillCritDamage() + EquipmentForm.GetCrityDamage() + SoulEquipmentForm.GetCrityDamage()) / 100f);
			PXSave.instance.CritCount += 1;
			PxTapGameControl.instance.StartCoroutine(PxTapGameControl.instance.Wobble());
		}
		// HP can go below zero here; this method does not call Death.
		HP -= _damage;
		int _color = i_tonton ? 4 : i_touch ? 5 : i_slide ? 6 : 0;
		// Crits float larger, and the text starts at a random x offset within ±80 of the fixed
		// position, 150 above it.
		FloatTextPanel.FloatShow(ACValue.instance.SetString(_damage), _isCrit ? 48 : 32, _color, m_FixedPos + new Vector3(Random.Range(-80f, 80f), 150f, 0), 1f, 2f);
	}

	public void Death()
	{
		GFX _death = ObjectPool.instance.GetObj<GFX>("BakemonoDeath");
		if (_death != null)
		{
			_death.Setup(transform.position);
		}
		FloatTextPanel.FloatShow("+" + ACValue.instance.SetString(m_Money), 40, 1, m_FixedPos + new Vector3(0, 250f, 0), 1f, 2f);
		Close();
	}

	// 逃走: 轉身
	public void Nigeru()
	{
		transform.localScale = new Vector3(-1, 1, 1);
	}
}
