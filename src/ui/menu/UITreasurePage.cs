/*
 * Treasure menu page that shows the treasure list, an acquired/total count with bonus damage, the
 * key balance and a purchase-count badge, and sends its button clicks to popups. Awake hooks
 * updateKey to the key-update event, and init fills the list, hooks updateTreasureCount to
 * language changes and completed purchases, then refreshes both displays. start and close only
 * toggle the GameObject, and remove clears the list and drops the string builder.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using com.alrivex.battlecat.data ;

namespace com.alrivex.battlecat.ui.menu 
{
	public class UITreasurePage 
		: UIMenuPage
	{
		#region SERIALIZABLE
		public UIPageBackground		m_PageBackground		;
		public UITreasureList 		m_TreasureList			;
		public Text					m_TreasureCount			;
		public Text					m_TfKey					;
		public Image				m_CountBackImage		;
		public Text					m_TfCount				;
		#endregion
	
		#region PRIVATE
		/// <summary>
		/// Reused for each refresh of the count text so a new builder is not needed every time.
		/// </summary>
		private StringBuilder		m_pStringBuilder		;
		#endregion

		private void Awake()
		{
			m_pStringBuilder = new StringBuilder();
			GameDataManager.getInstance().onUpdateKey += updateKey;
		}

		public override void init ()
		{			
			m_TreasureList.setList( GameDataManager.getInstance().treasureDataManager.TreasureList );		
			LocalizeManager .getInstance().onChangeLanguage += updateTreasureCount ;
			GameDataManager .getInstance().treasureDataManager.onBuyComplete += updateTreasureCount ;
			updateTreasureCount ();
			updateKey ();
		}

		private void updateTreasureCount()
		{
			// remove() sets the builder to null while the event handlers stay attached, so a later
			// language or purchase event rebuilds it here.
			if( null == m_pStringBuilder )
			{
				m_pStringBuilder = new StringBuilder();
			}
			// Clears the previous text before the new line is assembled.
			m_pStringBuilder.Remove( 0 , m_pStringBuilder.Length );
			// The acquired count, wrapped in a colour tag, and the list total fill the template.
			// For example, 3 of 10 passes "<color=#fe5400ff>3</color>" and "10". Two spaces then
			// separate the template from the bonus-damage text.
			m_pStringBuilder.Append(LocalizeManager.getInstance().getText( "TEXT_TREASURE_VALUE" ,
			                                                              new string[]{
			                           					new StringBuilder().Append( "<color=#fe5400ff>" )
			                           					.Append(GameDataManager.getInstance().treasureDataManager.acquireCount.ToString())
			                           					.Append( "</color>" ).ToString(),
			                           					GameDataManager.getInstance().treasureDataManager.TreasureList.Count.ToString()}))
					.Append("  ")
			        .Append(LocalizeManager.getInstance().getText( "TEXT_BONUS_DAMAGE_VALUE" ,
			                                                      new string[]{GameDataManager.getInstance().treasureDataManager.increaseDamage.ToString()}));
			m_TreasureCount.text =  m_pStringBuilder.ToString();
		}

		private void updateKey()
		{
			m_TfKey.text  = GameDataManager .getInstance().Key.ToString();

			int buyCount = GameDataManager .getInstance().treasureDataManager.treasureBuyCount;
			// A count of zero hides the badge and empties its text, and any other value shows it
			// with the number.
			if( 0 == buyCount )
			{
				m_CountBackImage.gameObject.SetActive(false);
				m_TfCount.text = string.Empty;
			}
			else
			{
				m_CountBackImage.gameObject.SetActive(true);
				m_TfCount.text = buyCount.ToString();
			}
		}

		public override void start ()
		{
			gameObject.SetActive( true );
		}

		public override void close ()
		{
			gameObject.SetActive( false );
		}

		public override void action ( float fElapsed )
		{

		}

		public void onClickResurrection()
		{
			com.alrivex.battlecat.popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_HERO_RESURRECTION);
		}

		/// <summary>
		/// 买い物ボタン
		/// </summary>
		public void onClickBuyTreasureBox()
		{
			// Opening the buy popup needs at least 30 keys, so 29 shows the shortage popup and 30
			// opens the buy popup. No keys are taken here.
			if( 30 > GameDataManager.getInstance().Key )
			{
				com.alrivex.battlecat.popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_TRESUARE_SHORTAGE_KEY );
			}else{
				com.alrivex.battlecat.popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_TRESUARE_BUY) ;
			}
		}

        public override void remove()
		{
			m_TreasureList.remove();
			m_pStringBuilder = null;
		}
	}
}
