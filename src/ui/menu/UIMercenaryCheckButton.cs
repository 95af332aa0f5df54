using UnityEngine;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 스킬을 동료부대에 편성하는 체크박스를 구현합니다.</para>
	/// </summary>
	public class UIMercenaryCheckButton : MonoBehaviour
	{
		/// <summary>
		/// <para>desc : 체크박스의 활성화 / 비활성화 이미지</para>
		/// </summary>
		public GameObject m_CheckImage;

		/// <summary>
		/// <para>desc : 체크박스의 상태가 변경될경우 호출하는 대리자</para>
		/// </summary>
		public onChangeUIMercenaryJoinInfo onChangeUIMercenaryJoinInfo;

		/// <summary>
		/// <para>desc : 동료부대에 편성여부</para>
		/// </summary>
		private bool m_bJoin;

		private void Awake()
		{

		}

		/// <summary>
		/// <para>desc : 체크버튼을 활성화합니다.</para>
		/// </summary>
		public void on()
		{
			m_bJoin = true;
			m_CheckImage.gameObject.SetActive(true);
		}

		/// <summary>
		/// <para>desc : 체크버튼을 비활성화 합니다.</para>
		/// </summary>
		public void off()
		{
			m_bJoin = false;
			m_CheckImage.gameObject.SetActive(false);
		}

		/// <summary>
		/// <para>desc : 동료부대에 스킬을 편성합니다.</para>
		/// </summary>
		/// <param name="bEquip">동료부대에 편성여부</param>
		public void join(bool bEquip)
		{
			m_bJoin = bEquip;
			m_CheckImage.gameObject.SetActive(m_bJoin);
		}

		/// <summary>
		/// <para>desc : 스킬의 동료부대 편성여부 프러퍼티 입니다.</para>
		/// </summary>
		public bool isJoin
		{
			get
			{
				return m_bJoin;
			}
		}

		/// <summary>
		/// <para>desc : 버튼을 클릭했을 경우 동작을 구현합니다.</para>
		/// </summary>
		public void onClickSelect()
		{
			// The flag is toggled and then passed to join, which keeps the flag and the check
			// image in step before the listener is told.
			m_bJoin = !m_bJoin;
			join(m_bJoin);
			if (onChangeUIMercenaryJoinInfo != null)
				onChangeUIMercenaryJoinInfo(m_bJoin);
		}

		public void remove()
		{
			onChangeUIMercenaryJoinInfo = null;
		}
	}
}
