/*
 * Shows a three-page help viewer. Start loads the page textures from Resources, and a horizontal
 * swipe, measured as the mouse x difference between press and release, steps through the pages
 * with wrap-around. Each page switches on its own subset of five localized text objects. The close
 * button restores the time scale saved in UIController, clears GameManager.bPopup and destroys the
 * viewer.
 */
using UnityEngine;

public class UIHelp : MonoBehaviour
{
	private const int MAX_SPRITE_COUNT = 3;
	
	public UITexture m_helpTextrue;
	public UILabel m_pageLabel;
	
	public UIEventListener m_closeButtonEL;
	
	private Texture2D[] m_helpTextures = new Texture2D[ MAX_SPRITE_COUNT ];
	
	private int m_curSpriteIndex;
	
	private float m_mouseDownPositionX;
	private float m_deltaPositionX;
	
	public GameObject[] tutoMents;
	
	
	void Start()
	{
		m_pageLabel.text = ( m_curSpriteIndex + 1 ).ToString() + " / " + MAX_SPRITE_COUNT;
		
		for( int i = 0; i < m_helpTextures.Length; i++ )
		{
			// Loads "tutorial1" to "tutorial3" from the "Help Textrue" folder; the "as" cast
			// leaves null for a missing or non-texture asset.
			m_helpTextures[ i ] = Resources.Load( "Help Textrue/tutorial" + ( i+1).ToString(), typeof( Texture2D ) ) as Texture2D; 
		}
		
		m_closeButtonEL.onClick = ButtonClick;
		
		TutorialMentSetting();
		TutorialMentActive(1);
	}
	
	void TutorialMentSetting()
	{
		// Needs at least five entries in tutoMents, and the localization keys are not in slot
		// order.
		tutoMents[0].GetComponent<UILabel>().text = Localization.instance.Get("ment_3");
		tutoMents[1].GetComponent<UILabel>().text = Localization.instance.Get("ment_4");
		tutoMents[2].GetComponent<UILabel>().text = Localization.instance.Get("ment_6");
		tutoMents[3].GetComponent<UILabel>().text = Localization.instance.Get("ment_7");
		tutoMents[4].GetComponent<UILabel>().text = Localization.instance.Get("ment_5");
	}
	
	void TutorialMentActive(int _pageNum)
	{
		// Page 1 shows slot 0, page 2 shows slots 2 and 3, and any other number, which is page 3
		// in practice, shows slots 1 and 4.
		if(_pageNum == 1)
		{
			tutoMents[0].SetActive(true);
			tutoMents[1].SetActive(false);
			tutoMents[2].SetActive(false);
			tutoMents[3].SetActive(false);
			tutoMents[4].SetActive(false);
		}
		else if(_pageNum ==2)
		{
			tutoMents[0].SetActive(false);
			tutoMents[1].SetActive(false);
			tutoMents[2].SetActive(true);
			tutoMents[3].SetActive(true);
			tutoMents[4].SetActive(false);
		}
		else
		{
			tutoMents[0].SetActive(false);
			tutoMents[1].SetActive(true);
			tutoMents[2].SetActive(false);
			tutoMents[3].SetActive(false);
			tutoMents[4].SetActive(true);
		}
	}
	
	void Update()
	{
		// Swipes are read from any press anywhere on screen, not only on the help texture.
		if( Input.GetMouseButtonDown( 0 ) == true )
		{
			m_mouseDownPositionX = Input.mousePosition.x;	
		}
		else if( Input.GetMouseButtonUp( 0 ) == true )
		{
			m_deltaPositionX = Input.mousePosition.x - m_mouseDownPositionX;
			DragHelpSprite( m_deltaPositionX );
		}
	}
	
	void DragHelpSprite( float deltaPositionX )
	{
		// A positive delta, a swipe right, goes back and a negative one goes forward; a zero
		// delta, a tap, changes nothing. From index 0 a swipe right gives -1 + 3 = 2, so the label
		// reads "3 / 3".
		if( deltaPositionX > 0 )
		{
			m_curSpriteIndex--;
			
			if( m_curSpriteIndex < 0 )
			{
				m_curSpriteIndex += MAX_SPRITE_COUNT;
			}
			
			m_helpTextrue.mainTexture = m_helpTextures[ m_curSpriteIndex ];
			m_pageLabel.text = ( m_curSpriteIndex + 1 ).ToString() + " / " + MAX_SPRITE_COUNT;
			TutorialMentActive(m_curSpriteIndex + 1);
		}
		else if( deltaPositionX < 0 )
		{
			m_curSpriteIndex++;
			
			if( m_curSpriteIndex >= MAX_SPRITE_COUNT )
			{
				m_curSpriteIndex -= MAX_SPRITE_COUNT;
			}
			
			m_helpTextrue.mainTexture = m_helpTextures[ m_curSpriteIndex ];
			m_pageLabel.text = ( m_curSpriteIndex + 1 ).ToString() + " / " + MAX_SPRITE_COUNT;
			TutorialMentActive(m_curSpriteIndex + 1);
		}
	}
	
	void ButtonClick( GameObject go )
	{
		// Only the object named "Return Button" closes the viewer.
		if( go.name == "Return Button" )
		{
			GameManager.Instance.bPopup = false;
			Time.timeScale = UIController.Instance.m_prevTimeScale;
			Destroy( this.gameObject );
		}
	}
}
