using UnityEngine;
using UnityEngine.UI;

public class ProcessBath : MonoBehaviour
{
	public Canvas				cvs_SelectBox;			// 용품 선택 상자..

	public GameObject			go_SelectBoxItemList;	// 용품 선택 리스트

	public GameObject			go_Soap;				// 비누..

	public GameObject			go_ShowerGi;			// 샤워기..
	public GameObject			go_GropWater;			// 샤워물..

	public GameObject			go_GropBodyWater;		// 몸에 묻은 물..
	public GameObject			go_GroupShakeBodyWater;	// 젗어 돌릴때 몸에 묻은 물..

	public GameObject			go_Towel;				// 수건..

	public GameObject			go_GroupSoapFoam;		// 비누 거품 그룹..

	public GameObject			go_GroupSaltBox;		// 입욕제 그룹..
	public GameObject			go_GroupBubble;			// 입욕제 버블 그룹..

	public UnityEngine.UI.Image	ImgSelSalt;				// 선택된 입욕제 이미지.
	public UnityEngine.UI.Image	ImgBathWater;			// 욕조 물 이미지..
	public UnityEngine.UI.Image	ImgChgBathWater;		// 변경 욕조 물 이미지..

	public UnityEngine.UI.Image	ImgTooth;				// 이
	public UnityEngine.UI.Image	ImgTpastBox;			// 치약 갑..
	public UnityEngine.UI.Image	ImgTpast;				// 치약..
	public GameObject			go_ToothAndTapaste;		// 이빨 & 치약 그룹

	public UnityEngine.UI.Image	ImgToothFoam;			// 닦는 거품..
	public UnityEngine.UI.Image	ImgToothCup;			// 물잔..

	public Animator				AnitoothCup;			// 치카치카 액션할때 사용하는 컵..
	public Animator				AnitoothSpit;			// 치카치카 액션할때 사용하는 양치물...

	public AudioSource			Audio_BGM;				// 배경음악..
	public AudioSource			Audio_ShowerWater;		// 샤워물 소리...

	protected bool				bActiveSaltBox;			// 입욕제 상자 활성화 되었는가?
	protected int				nChangeSaltBoxStep;		// 샤워기와 입욕제 상자 교체 진행.

	protected int				nSelSalt;				// 선택된 입욕제
	protected int				nNowBath;				// 선택된 입욕제 및 물안욕제색과 조합된 욕조물의 결과 색상
	
	protected float				fTpastBoxMaxPosX;		// 치약이 나오는 상자 이동 도달 x위치 값...

	protected int				nToothColor;			// 이빨 출력 칼라
	protected string			strToothName;			// 이빨 이미지 이름..
	protected bool				bToothImgState;			// 이빨을 문지를때 보여지는 이미지 상태 변수..
	protected float				fAlpha;					// 알파값 변수..

	protected bool				bFlag;					// 치카치카한 횟수 카운트 플래그 변수..
	protected int				nTmCount;				// 횟수 카운트 변수.

	protected G_Signal_Bath.BATH_PLAY ePlayStep;		// 목욕 관련 진행

	protected G_Signal_Bath.STEP_SOAP eStep_Soap;		// 비누 스탭..

	protected int				nSubStep;				// 목욕 관련된 진행중 각행위의 서브 스탭

	protected System.DateTime	dtCtrTime;				// 타임 측정..
	protected System.DateTime	dtPlayTime;				// 놀이 시간 측정.

	protected bool				bFirst;					// 이빨 닦기에서 최초의 값..

	public UnityEngine.UI.Image[]	ImgShower = new UnityEngine.UI.Image[2];				// 샤워기 이미지..
	public UnityEngine.UI.Image[]	ImgTowel = new UnityEngine.UI.Image[2];				// 수건 이미지..

	// Use this for initialization
	void Start () 
	{
		
	}

	void Init()
	{
		G_Signal_Data.Instance.ePlayType = G_Signal_Data.PLAY_TYPE.BATH;	// 목욕 선택을 저장한다.

		CloseSelectBox();									// 용품 선택 상자를 닫는다.
		fAlpha						= 1.0f;					// 알파값 초기화..
		go_GroupShakeBodyWater.SetActive( false );			// 물 흔들기..
		ePlayStep					= G_Signal_Bath.BATH_PLAY.BP_READY;				// 대기 상태..
		eStep_Soap					= G_Signal_Bath.STEP_SOAP.NONE;					// 비누 스탭
		go_Soap.SetActive( false );							// 비누를 비활성화..
		G_Signal_Common.Instance.nSelectIndex	= -1;		// 선택된 인덱스 값을 무효화..
		nSubStep					= 0;					// 서브 행위 스탭 초기화..
		go_GroupBubble.SetActive( false );					// 버블 그룹을 비활성화..

		bActiveSaltBox				= false;				// 입욕제 상자 상태...
		ImgChgBathWater.gameObject.SetActive( false );		// 변경되는 욕조물을 비활성화..
		ImgSelSalt.gameObject.SetActive( false );			// 선택된 입욕제를 비활성화..
		nSelSalt					= -1;					// 선택된 입욕제를 무효화..

		Audio_ShowerWater.Stop();							// 샤워 물소리를 멈춘다.

		bFlag						= false;				// 치카치카횟수 계산 플래그를 초기화하다..
		nTmCount					= 0;					// 횟수 계산값을 초기화..

		ImgShower[0].gameObject.SetActive( true );			// 샤워기 이미지 평상 상태를 활성화하고..
		ImgShower[1].gameObject.SetActive( false );			// 샤워기 이미지 사용 상태를 비활성화하다..

		ImgTowel[0].gameObject.SetActive( true );			// 수건 이미지 평상 상태를 활성화하고..
		ImgTowel[1].gameObject.SetActive( false );			// 수건 이미지 사용 상태를 비활성화하다..

		ImgTooth.gameObject.SetActive( false );				// 이를 비활성화..
		ImgTpastBox.gameObject.SetActive( false );			// 치약 갑 비활성화..
		ImgTpast.gameObject.SetActive( false );				// 치약 비활성화..
		fTpastBoxMaxPosX			= 0.0f;					// 치약이 나오는 상자 이동 도달 x위치 값..
		bToothImgState				= true;					// 이빨 이미지 상태값 초기화..
		strToothName				= string.Empty;			// 이빨 이미지 이름을 무효화..

		ImgToothFoam.gameObject.SetActive( false );			// 닦는 거품을 비활성화..
		ImgToothCup.gameObject.SetActive( false );			// 물 잔을 비활성화..
		AnitoothCup.gameObject.SetActive( false );			// 치카치카 액션할때 사용하는 컵을 비활성화..
		AnitoothSpit.gameObject.SetActive( false );			// 치카치카 액션할때 사용하는 양치물을 비활성화..

		G_Signal_Bath.Instance.bScentState	= false;		// 치카치카도움말 참조. 내용은 '이빨을 닦으세요.'
		G_Signal_Bath.Instance.nSubItem		= -1;			// 치약의 색상값 전달..

		bFirst						= true;					// 놀이에 조건에 만족하는 첫 순간이 체크...
	}

	void OnEnable () 
	{
		Init();

		// Set after Init so no slide starts when the scene is enabled; Init itself does not touch
		// these values, so a play change keeps the tub's colour for the next salt.
		nChangeSaltBoxStep	= -1;					// 입욕제 상자와 교체 무효화..
		nNowBath					= -1;					// 현재 욕조물 상태..
	}

    /// <summary>
    /// Only records the direction and starts the slide at phase 0; the actual movement happens in
    /// ProcessChange_ShowerGiAndSaltBox over later frames.
    /// </summary>
    protected void SetViewSaltBox( bool bActive )
	{
		bActiveSaltBox		= bActive;				// 입욕제 상자 활성상태 값 전달..
		
		nChangeSaltBoxStep	= 0;					// 입욕제 상자와 교체 진행 시작..
	}

	/// <summary>
	/// Two-phase slide driven one step per frame: phase 0 moves the outgoing object right by 8
	/// until x reaches 470 and parks the incoming one at (470, -47, -9); phase 1 moves the incoming
	/// one left by 8 until x reaches 327, then sets -1 to stop. From x=327 phase 0 takes 18 frames
	/// (327+8*18=471, clamped to 470).
	/// </summary>
	protected void	ProcessChange_ShowerGiAndSaltBox()
	{
		if( nChangeSaltBoxStep != -1 )
		{
			GameObject		pActiveObj;
			GameObject		pDeactiveObj;
			Vector3			vPosi;

			if( bActiveSaltBox )
			{
				pActiveObj		= go_GroupSaltBox;
				pDeactiveObj	= go_ShowerGi;
			}
			else
			{
				pActiveObj		= go_ShowerGi;
				pDeactiveObj	= go_GroupSaltBox;
			}

			switch( nChangeSaltBoxStep )
			{
				case 0 :
					vPosi						= pDeactiveObj.transform.position;
					vPosi.x						+= 8.0f;

					if( vPosi.x >= 470.0f )
					{
						vPosi.x					= 470.0f;

						// The incoming object is placed off to the right only once, at the end of
						// phase 0, so phase 1 always starts from x=470.
						pActiveObj.transform.position	= new Vector3( 470.0f, -47.0f, -9.0f );		// 마지막 위치 지정...

						nChangeSaltBoxStep		= 1;
					}

					pDeactiveObj.transform.position	= vPosi;
					break;
				case 1 :
					vPosi						= pActiveObj.transform.position;
					vPosi.x						-= 8.0f;

					if( vPosi.x <= 327.0f )
					{
						vPosi.x					= 327.0f;
						nChangeSaltBoxStep		= -1;
					}

					pActiveObj.transform.position	= vPosi;
					break;
			}
		}
	}

	/// 용품 선택 상자
	protected void	OpenSelectBox( G_Signal_Bath.SELECTBOX_MODE eMode )			// 용품 선택 상자 열기..
	{
		cvs_SelectBox.gameObject.SetActive( true );					// 활성화..
		// The towel collider is turned off while the selection box is open and turned back on in
		// CloseSelectBox; Init calls CloseSelectBox, so every play change restores it.
		go_Towel.GetComponent<BoxCollider2D>().enabled	= false;	// 수건충돌체 비활성화..
		G_Signal_Bath.Instance.eSelectBoxMode			= eMode;	// 선택 상자 모드 변경..
	}

	protected void CloseSelectBox()												// 용품 선택 상자 닫기..
	{
		cvs_SelectBox.gameObject.SetActive( false );				// 비활성화..
		go_Towel.GetComponent<BoxCollider2D>().enabled	= true;		// 수건충돌체 활성화..
	}

	/// <summary>
	/// Colour codes: 0 yellow, 1 blue, 2 red, 3 green, 4 pink, 5 purple, -1 plain water. Mixing two
	/// primaries gives the secondary, e.g. nNowBath 0 with nSelSalt 1 gives 3. Adding a primary to
	/// a secondary that already contains it returns that primary, e.g. 3 with 0 gives 0.
	/// </summary>
	protected int	MakeBathColor()					// 목욕물 색상 만들기..
	{
		switch( nNowBath )
		{
			// 성질 무.
			case -1 :
				{
					// With plain water the result is just the chosen salt; if nSelSalt is still -1
					// this stays -1.
					return nSelSalt;				// 성질 무와 입욕제 색상은 같다..
				}

			// 성질 있.
			case 0 :								// 노랑 === ( 선택된 ) 파랑, 빨강, 초록
				{
					switch( nSelSalt )
					{
						case 0 : return 0;			// 같은 입욕제는 색변화 없음...
						case 1 : return 3;			// 초록색 노랑과 파랑을 섞은 색상..
						case 2 : return 4;			// 분홍색 노랑과 빨강을 섞은 색상..
					}
				}
				return -1;							// 에러 대비용..
			case 1 :								// 파랑
				{
					switch( nSelSalt )
					{
						case 0 : return 3;			// 초록색 노랑과 파랑을 섞은 색상..
						case 1 : return 1;			// 같은 입욕제는 색변화 없음..
						case 2 : return 5;			// 보라색 파랑과 빨강을 섞은 색상..
					}
				}
				return -1;							// 에러 대비용..
			case 2 :								// 빨강
				{
					switch( nSelSalt )
					{
						case 0 : return 4;			// 분홍색 노랑과 빨강을 섞은 색상..
						case 1 : return 5;			// 보라색 파랑과 빨강을 섞은 색상..
						case 2 : return 2;			// 같은 입욕제는 색변화 없음..
					}
				}
				return -1;
			// Green only lists yellow and blue, pink only yellow and red, purple only blue and
			// red; the remaining primary falls through to -1, which ProcessSalt shows as plain
			// water.
			case 3 :								// 초록
				{
					switch( nSelSalt )
					{
						case 0 : return 0;			// 노랑 === ( 선택된 ) 파랑
						case 1 : return 1;			// 파랑 === ( 선택된 ) 노랑
					}
				}
				return -1;							// 에러 대비용..
			case 4 :
				{
					switch( nSelSalt )
					{
						case 0 : return 0;			// 노랑 === ( 선택된 ) 빨강
						case 2 : return 2;			// 빨강 === ( 선택된 ) 노랑
					}
				}
				return -1;							// 에러 대비용..
			case 5 :
				{
					switch( nSelSalt )
					{
						case 1 : return 1;			// 파랑 === ( 선택된 ) 빨강
						case 2 : return 2;			// 빨강 === ( 선택된 ) 파랑
					}
				}
				return -1;							// 에러 대비용..
		}

		return -1;						// 에러 대비..
	}

	protected void	MakeShowerWater()				// 샤워물을 생성해서 초기화 하기..
	{
		// Spawns at most one drop every 20 ms; dtCtrTime is reset only when a drop is created.
		if( ( System.DateTime.Now - dtCtrTime ).TotalMilliseconds < 20 )		// 0.02초 마다 진행
		{
			return;
		}

		GameObject		pWaterObj		= new GameObject( "ShowerWater" );			// 오브젝트 생성

		pWaterObj.AddComponent< Image >();				// 이미지 불이기..
		pWaterObj.AddComponent< RectTransform >();		// RectTransform 불이기..
		pWaterObj.AddComponent< BoxCollider2D >();		// 충돌체 붙이기..
		pWaterObj.AddComponent< CheckShowerWater >();	// 물방울 체크 스크립트 불이기..

		pWaterObj.GetComponent< Image >().sprite		= Resources.Load< Sprite >( "2_bath/shower_water" );
		pWaterObj.GetComponent< RectTransform >().sizeDelta	= new Vector2( 17.0f, 39.0f );
		pWaterObj.GetComponent< BoxCollider2D >().size	= new Vector2( 30.0f, 30.0f );
		pWaterObj.GetComponent< BoxCollider2D >().isTrigger	= true;
		pWaterObj.tag					= "ShowerWater";

		Vector3			tmPos;

		tmPos			= ImgShower[1].transform.position;			// 샤워기 이미지 위치를 가져오고..
		tmPos.y			+= 50;										// Y 위치는 +50 값 추가..
		tmPos.x			-= 50;										// X 위치는 -50 값 추가..
		// The same random offset moves the drop up and left together, so drops spread along a
		// diagonal line away from the shower head.
		float		fRndY		= Random.Range( -30.0f, 30.0f );
		tmPos.y			+= fRndY;									// 랜덤하게 + 위치 값 추가...
		tmPos.x			-= fRndY;
		pWaterObj.transform.position	= tmPos;					// 위치 값 대입

		// The tilt follows the offset: fRndY -30 gives -35 degrees, 0 gives -50, 30 gives -65.
		float		fRndZ			= ( -100 - fRndY ) / 2;
		pWaterObj.transform.rotation	= Quaternion.Euler( new Vector3( 0.0f, 0.0f, fRndZ ) );// 왼쪽으로 기울기 값 지정..

		// Parenting to go_GropWater lets ProcessShowerWater find every live drop through
		// GetComponentsInChildren.
		pWaterObj.transform.parent		= go_GropWater.transform;					// 샤워물 그룹을 부모자식 관계로 지정..

		dtCtrTime		= System.DateTime.Now;
	}

	protected void	ProcessShowerWater()			// 샤워물을 이동시킴..
	{
		Image[]			pWaterImg	= go_GropWater.GetComponentsInChildren< Image >();

		for( int idx = 0 ; idx < pWaterImg.Length ; idx++ )
		{
			pWaterImg[idx].transform.Translate( new Vector3( 0.0f, -8.0f, 0.0f ) );					// 밑으로 8.0 이동..

			// Drops are destroyed once below y -250 or left of x -400; without this they would
			// pile up under the group forever.
			if( pWaterImg[idx].transform.position.y <= -250.0f || pWaterImg[idx].transform.position.x <= -400.0f )
			{
				Object.DestroyObject( pWaterImg[idx].gameObject );										// 오브젝트를 제거..
			}
		}
	}

	protected void ProSoap_None()																				// 비누스탭 None..
	{
		OpenSelectBox( G_Signal_Bath.SELECTBOX_MODE.SOAP );													// 비누 선택 상자 모드를 활성화..
		eStep_Soap		= G_Signal_Bath.STEP_SOAP.SELECT_SOAP;												// 스탭 진행..
	}

	protected void	ProSoap_SelectSoap()																		// 비누 선택하기..
	{
		// nSelectIndex -1 means nothing has been picked yet; Init sets it to -1 so a selection
		// from an earlier step is not taken as a new one.
		if( G_Signal_Common.Instance.nSelectIndex != -1 )														// 완료인가?..
		{
			CloseSelectBox();																					// 상자를 닫고...
			go_Soap.SetActive( true );																			// 비누를 활성화한다..

			// Soap indices 0 to 5 each map to a sprite; any other index keeps the previous sprite.
			switch( G_Signal_Common.Instance.nSelectIndex )
			{
				case 0 :																						// 보통비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_normal" );		// 이미지 변경..
					}
					break;
				case 1 :																						// 파랑비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_blue" );		// 이미지 변경..
					}
					break;
				case 2 :																						// 분홍비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_pink" );		// 이미지 변경..
					}
					break;
				case 3 :																						// 보라비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_purple" );		// 이미지 변경..
					}
					break;
				case 4 :																						// 빨강비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_red" );		// 이미지 변경..
					}
					break;
				case 5 :																						// 초록비누..
					{
						go_Soap.GetComponent< Image >().sprite				= Resources.Load< Sprite >( "2_bath/soap_green" );		// 이미지 변경..
					}
					break;
			}

			// z is forced to -5 so the soap draws in front of the scene wherever the touch
			// position puts it.
			Vector3		vPosi	= G_Signal_Common.Instance.vTmPos;
			vPosi.z	= -5.0f;
			go_Soap.GetComponent< RectTransform >().position	= vPosi;

			G_Signal_Common.Instance.eBabyStateAdd	= G_Signal_Data.PLAY_TYPE.BATH;

			eStep_Soap		= G_Signal_Bath.STEP_SOAP.SOAPING;														// 비누질 진행...
		}
	}

	protected void ProSoap_Soaping()																			// 비누 거품 내기..
	{
		Vector3			vPosi	= G_Signal_Common.Instance.vTmPos;
		vPosi.z			= -5.0f;
		go_Soap.GetComponent< RectTransform >().position	= vPosi;
	}

	protected void	ProcessSoap()																				// 비누 행동 제어
	{
		switch( eStep_Soap )
		{
			// 동작 없음 상태...
			case G_Signal_Bath.STEP_SOAP.NONE :
				{
					ProSoap_None();
				}
				break;

			// 비누 선택 상태...
			case G_Signal_Bath.STEP_SOAP.SELECT_SOAP :
				{
					ProSoap_SelectSoap();
				}
				break;

			// 비누질 하는 상태...
			case G_Signal_Bath.STEP_SOAP.SOAPING :
				{
					ProSoap_Soaping();
				}
				break;
		}
	}

	/// <summary>
	/// Brushing steps: 0 open brush box, 1 wait for brush, 2 wait for paste, 3 drag the paste box,
	/// 4 shrink the group, 5 brush, 6 to 8 cup and spit timing, 9 end. Each step waits on input or
	/// on dtCtrTime, so dtCtrTime is reset at each handoff.
	/// </summary>
	protected void	ProcessTooth()												// 이빨 닦기..
	{
		switch( nSubStep )
		{
			// 이빨브러쉬를 선택하여라..
			case 0 :
				{
					OpenSelectBox( G_Signal_Bath.SELECTBOX_MODE.TOOTH );		// 이빨브러쉬 선택창 오픈..

					nSubStep	= 1;											// 스탭 진행..
				}
				break;
			case 1 :															// 이빨브러쉬 선택중..
				{
					// 선택하였는가??
					if( G_Signal_Common.Instance.nSelectIndex != -1 )
					{
						// 치약을 선택하여라..
						CloseSelectBox();										// 이가 선택 상자를 닫고..
						OpenSelectBox( G_Signal_Bath.SELECTBOX_MODE.TPASTE );	// 치약 선택상자는 오픈..
						ImgTooth.gameObject.SetActive( true );					// 이빨 이미지를 출력하여라..
						go_ToothAndTapaste.transform.localScale	= new Vector3( 2.0f, 2.0f, 1.0f );
						ImgTooth.transform.position	= new Vector3( 0.0f, -100.0f, 0.0f );
						// The brush index is kept in nToothColor because nSelectIndex is cleared a
						// few lines down and reused for the paste choice.
						nToothColor				= G_Signal_Common.Instance.nSelectIndex;	// 컬러 값 전달

						switch( nToothColor )
						{
							case 0 :			// 파랑..
								strToothName	= "2_bath/tbrush_blue_000";
								break;
							case 1 :			// 노랑..
								strToothName	= "2_bath/tbrush_yellow_000";
								break;
							case 2 :			// 빨강
								strToothName	= "2_bath/tbrush_red_000";
								break;
							case 3 :			// 초록
								strToothName	= "2_bath/tbrush_green_000";
								break;
							case 4 :			// 분홍
								strToothName	= "2_bath/tbrush_pink_000";
								break;
							case 5 :			// 보라
								strToothName	= "2_bath/tbrush_purple_000";
								break;
						}

						// strToothName is a prefix; frames are picked by adding "1", "2" or "3".
						// An index outside 0 to 5 leaves it empty from Init.
						ImgTooth.sprite			= Resources.Load< Sprite >( strToothName + "1" );

						nSubStep			= 2;											// 다음 스탭 행동 진행..
						G_Signal_Common.Instance.nSelectIndex	= -1;							// 선택 변수를 초기화한다..
					}
				}
				break;
			// 치약짜기
			case 2 :
				{
					if( G_Signal_Common.Instance.nSelectIndex != -1 )
					{
						// 치약짜기!!!
						CloseSelectBox();											// 치약 선택 상자 닫기..
						ImgTpastBox.gameObject.SetActive( true );					// 치약 상자 열기
						ImgTpast.gameObject.SetActive( true );						// 치약 열기
						ImgTpastBox.transform.position			= new Vector3( -80.0f, 30.0f, -7.0f );			// 고정 시작 위치로..
						ImgTpast.GetComponent<RectTransform>().sizeDelta	= new Vector2( 0.0f, 30.0f );		// 사이즈 초기화...
						// Tracks the furthest x the paste box has reached, so dragging back never
						// shortens the squeezed paste.
						fTpastBoxMaxPosX							= -80.0f;
					
						G_Signal_Bath.Instance.nSelectTpaste	= G_Signal_Common.Instance.nSelectIndex;					// 장착된 치약 상태값 전달

						switch( G_Signal_Bath.Instance.nSelectTpaste )
						{
							case 0 :		// 파랑..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_blue" );				// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_blue_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_blue" );				// 잘맞게 거품 변경..
								}
								break;
							case 1 :		// 민트..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_yellow" );			// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_yellow_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_normal" );				// 잘맞게 거품 변경..
								}
								break;
							case 2 :		// 딸기..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_red" );				// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_red_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_red" );				// 잘맞게 거품 변경..
								}
								break;
							case 3 :		// 사과..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_green" );			// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_green_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_green" );				// 잘맞게 거품 변경..
								}
								break;
							case 4 :		// 자두..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_pink" );				// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_pink_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_pink" );				// 잘맞게 거품 변경..
								}
								break;
							case 5 :		// 포도..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_purple" );			// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_purple_a" );			// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_purple" );				// 잘맞게 거품 변경..
								}
								break;
							case 6 :		// 토마토..
								{
									ImgTpast.GetComponentsInChildren< Image >()[1].sprite	= Resources.Load< Sprite >( "2_bath/tpaste_rainbow" );			// 치약을 변경..
									ImgTpastBox.sprite										= Resources.Load< Sprite >( "2_bath/tpaste_rainbow_a" );		// 치약갑을 변경..
									ImgToothFoam.sprite										= Resources.Load< Sprite >( "2_bath/foam_normal" );				// 잘맞게 거품 변경..
								}
								break;
						}

						// Hands the touch position the paste box's start point so the drag in step
						// 3 starts where the box is shown.
						G_Signal_Common.Instance.vTmPos			= new Vector3( -80.0f, 30.0f, -10.0f );		// 위치 값 전달..
						// The brush collider is off while squeezing and turned back on at the end
						// of step 4.
						ImgTooth.GetComponent< BoxCollider2D >().enabled	= false;				// 치약을 짜고 있는 동안에는 충돌체 비활성..

						nSubStep					= 3;										// 다음 스탭 진행..
						G_Signal_Common.Instance.nSelectIndex		= -1;
					}
				}
				break;
			// 치약짬
			case 3 :
				{
					if( G_Signal_Common.Instance.nMosueState == 2 )											// 마우스 클릭 유지 상태..
					{
						Vector3			vPosi	= G_Signal_Common.Instance.vTmPos;
						// The box x is clamped to the range -80 to 50 and y is fixed at 30, so it
						// can only slide along the paste line.
						if( vPosi.x < -80.0f )
						{
							vPosi.x				= -80.0f;
						}
						if( vPosi.x > 50.0f )
						{
							vPosi.x				= 50.0f;
						}

						vPosi.y					= 30.0f;				// 고정값..
						vPosi.z					= -7.0f;

						ImgTpastBox.transform.position		= vPosi;		// 이동..
						if( vPosi.x > fTpastBoxMaxPosX )					// 최대 도달값...
						{
							fTpastBoxMaxPosX	= vPosi.x;
						}

						// Paste width grows linearly with the furthest x reached: -80 gives 0, -15
						// gives 34, 50 gives 68.
						float			fPosX	= 68 * ( ( fTpastBoxMaxPosX + 80.0f ) / 130.0f );			// 130 = 50 + 80

						ImgTpast.GetComponent< RectTransform >().sizeDelta	= new Vector2( fPosX, 30.0f );// 0 ~ 68

						// Reaching the right end at x 50 finishes squeezing and starts the 800 ms
						// wait before step 4 shrinks the group.
						if( fTpastBoxMaxPosX >= 50.0f )
						{
							ImgTpastBox.gameObject.SetActive( false );

							dtCtrTime		= System.DateTime.Now;
							nSubStep		= 4;
						}
					}
				}
				break;
			// 이빨토막 확대 축소
			case 4 :
				{
					System.TimeSpan		timeSpan	= System.DateTime.Now - dtCtrTime;

					if( timeSpan.TotalMilliseconds >= 800 )
					{
						// After 800 ms the scale falls from 2.0 to 1.0 over the next 500 ms; at
						// 1050 ms fPoor is 250 and the scale is 1.5.
						float		fPoor	= (float)timeSpan.TotalMilliseconds - 800;

						if( fPoor > 500 )
						{
							fPoor			= 500;										// 임의로 조정...

							ImgTpast.gameObject.SetActive( false );
							bToothImgState	= true;
							G_Signal_Common.Instance.vTmPos			= new Vector3( 35.0f, -50.0f, -5.0f );		// 위치 값 전달..

							switch( G_Signal_Common.Instance.nSelectIndex )
							{
								case 0 :		// 파랑..
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_blue_0001" );
									break;
								case 1 :		// 노랑..
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_yellow_0001" );
									break;
								case 2 :		// 빨강
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_red_0001" );
									break;
								case 3 :		// 초록
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_green_0001" );
									break;
								case 4 :		// 분홍
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_pink_0001" );
									break;
								case 5 :		// 보라
									ImgTooth.sprite			= Resources.Load< Sprite >( "2_bath/tbrush_purple_0001" );
									break;
							}

							// This frame-"2" sprite replaces whatever the switch above set, so the
							// switch has no visible effect.
							ImgTooth.sprite				= Resources.Load< Sprite >( strToothName + "2" );

							dtCtrTime					= System.DateTime.Now;

							ImgTooth.GetComponent< BoxCollider2D >().enabled	= true;

							G_Signal_Bath.Instance.bScentState		= false;				// 치카치카도움말 비활성화..

							bFlag						= false;				// 치카치카 횟수 계산 초기화..
							nTmCount					= 0;

							bFirst						= true;
							nSubStep					= 5;																		// 이빨 닦기 좌우로..
						}

						float		fScale		= 2.0f - fPoor / 500.0f;			// 1.0 ~ 2.0 변화

						go_ToothAndTapaste.transform.localScale			= new Vector3( fScale, fScale, 1.0f );
					}
				}
				break;
			// 이빨 닦기
			case 5 :
				{
					bool			bToothState	= false;

					Vector3			vPosi	= G_Signal_Common.Instance.vTmPos;
					// The brush is drawn 35 left of the touch point; the start position (35, -50)
					// passed in step 4 puts it at x 0.
					vPosi.x					+= -35;
					vPosi.z					= -5.0f;

					ImgTooth.transform.position		= vPosi;

					Vector3			vTooth	= ImgTooth.transform.position;
					// The mouth area is x 10 to 70 and y -40 to 0. Each entry counts once in
					// nTmCount because bFlag stays set until the brush leaves.
					if( vTooth.x >= 10.0f && vTooth.x <= 70.0f && vTooth.y >= -40.0f && vTooth.y <= (-0.0f) )
					{
						// 처음!!!
						if( bFirst )
						{
							dtPlayTime				= System.DateTime.Now;
							G_Signal_Common.Instance.eBabyStateAdd	= G_Signal_Data.PLAY_TYPE.BATH;
							bFirst					= false;
						}
						// 첫 출입.
						if( bFlag == false )
						{
							nTmCount++;
							bFlag			= true;
						}

						// While inside, the brush frame toggles every 300 ms to animate scrubbing;
						// outside, it stays on frame "2".
						if( ( System.DateTime.Now - dtCtrTime ).TotalMilliseconds >= 300 )
						{
							bToothImgState	= !bToothImgState;
							dtCtrTime		= System.DateTime.Now;
						}

						ImgToothFoam.gameObject.SetActive( true );

						bToothState		= true;
					}
					else
					{
						bToothImgState	= true;
						bToothState		= false;
						bFlag			= false;			// 마지막 위치에서 벗어남.
					}

					if( bToothImgState )
					{
						ImgTooth.sprite							= Resources.Load< Sprite >( strToothName + "2" );
					}
					else
					{
						ImgTooth.sprite							= Resources.Load< Sprite >( strToothName + "3" );
					}

					if( bFirst == false )
					{
						G_Signal_Bath.Instance.bScentState	= true;						// 치카치카도움말 활성화..

						if( ImgToothCup.gameObject.activeSelf == false )
						{
							System.TimeSpan		timeSpan	= System.DateTime.Now - dtPlayTime;

							// The cup appears after 5 s with at least three entries into the
							// mouth, or after 10 s whatever the count; timing starts at the first
							// entry.
							if( ( timeSpan.TotalMilliseconds >= 5000 && nTmCount >= 3 ) || ( timeSpan.TotalMilliseconds >= 10000 ) )
							{
								ImgToothCup.gameObject.SetActive( true );											// 물컵을 활성상태..
								ImgToothCup.transform.position	= new Vector3( 200.0f, -120.0f, -6.0f );
							}
						}
					}
					
					// nSubItem 1 comes from the help popup's confirm button; Init resets it to -1.
					if( G_Signal_Bath.Instance.nSubItem == 1 )														// 도움말에서 확인 버튼을 누르면..
					{
						// 물로 헹구시오..
						dtCtrTime		= System.DateTime.Now;
						ImgTooth.gameObject.SetActive( false );
						G_Signal_Bath.Instance.bScentState			= false;
						ImgToothCup.transform.position				= new Vector3( 10.0f, -30.0f );			// 위치 값 전달..

						nSubStep		= 6;
					}
				}
				break;
			// 타임 가격 후 컵 비활성화
			case 6 :
				{
					if( ( System.DateTime.Now - dtCtrTime ).TotalMilliseconds >= 1000 )
					{
						ImgToothCup.gameObject.SetActive( false );
						AnitoothCup.gameObject.SetActive( true );														// 치카치카컵 액션 활성화..
						AnitoothCup.Play( "AniToothCp" );																// 치카치카컵 액션 플레이..
						dtCtrTime		= System.DateTime.Now;
						nSubStep		= 7;
					}
				}
				break;
			// 치약거품 비활성화..
			case 7 :
				{
					if( ( System.DateTime.Now - dtCtrTime ).TotalMilliseconds >= 1500 )
					{
						ImgToothFoam.gameObject.SetActive( false );
						AnitoothCup.gameObject.SetActive( false );														// 치카치카컵 액션 비활성화..
						
						G_Signal_Data.Instance.eBabyState				= G_Signal_Data.BABY_STATE.TOOTH_RINSING;

						dtCtrTime		= System.DateTime.Now;
						nSubStep		= 8;
					}
				}
				break;
			// 입에 헹구는 물방울 보여주기...
			case 8 :
				{
					System.TimeSpan		timeSpan	= System.DateTime.Now - dtCtrTime;

					// From 3 s the spit animation is restarted with Play on every frame until it
					// is hidden at 4 s.
					if( timeSpan.TotalMilliseconds >= 3000 )
					{
						AnitoothSpit.gameObject.SetActive( true );														// 치카치카양치물 액션 활성화..
						AnitoothSpit.Play( "AnitoothSpit" );															// 치카치카양치물 액션 플레이..
					}

					if( timeSpan.TotalMilliseconds >= 4000 )
					{
						AnitoothSpit.gameObject.SetActive( false );														// 치카치카양치물 액션 비활성화..
						dtCtrTime		= System.DateTime.Now;
						nSubStep		= 9;
					}
				}
				break;
			// 행동 스탭 종료
			case 9 :
				{
					if( ( System.DateTime.Now - dtCtrTime ).TotalMilliseconds >= 3000 )
					{
						dtCtrTime		= System.DateTime.Now;
						// After a 3 s hold, requesting BP_READY makes Update call ChangePlay and
						// reset the scene.
						G_Signal_Bath.Instance.ePlayMsg			= G_Signal_Bath.BATH_PLAY.BP_READY;					// 목욕홈에서 목욕 행동 종료..
					}
				}
				break;
		}
	}

	/// <summary>
	/// Salt steps: 0 open the box and highlight the last salt, 1 wait for a pick, 2 drag, 3 drop
	/// and fall, 4 fade in the new water, 5 hide the salt and go back to 1, so salts can be added
	/// again and again.
	/// </summary>
	protected void	ProcessSalt()													// 입욕제 목욕실로 가져오기..
	{
		switch( nSubStep )
		{
			// 입욕제 이동 상태 시작..
			case 0 :
				{
					// 샤워기, 입욕제 교체 실행.
					SetViewSaltBox( true );

					G_Signal_Bath.Instance.nSubItem	= -1;												// 초기화. 입욕제 넘버..

					UnityEngine.UI.Image[]	img			= go_GroupSaltBox.GetComponentsInChildren< Image >();
					// img is indexed by the salt number, so the box's child images must be in
					// yellow, blue, red order; -1 after Init matches no case.
					switch( nSelSalt )
					{
						case 0 :
							img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_yellow_a" );	// 입욕제 용기 활성상태..
							break;
						case 1 :
							img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_blue_a" );		// 입욕제 용기 활성상태..
							break;
						case 2 :
							img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_red_a" );		// 입욕제 용기 활성상태..
							break;
					}

					nSubStep		= 1;
				}
				break;
			// 선택 중..
			case 1 :
				{
					// 선택 완료
					if( G_Signal_Bath.Instance.nSubItem != -1 )
					{
						ImgSelSalt.color			= new Color( 1.0f, 1.0f, 1.0f, 1.0f );						// 알파값 1.0 으로 초기화..

						ImgSelSalt.gameObject.SetActive( true );
						ImgSelSalt.transform.position				= G_Signal_Common.Instance.vTmPos;			// 위치 값 이동..

						nSelSalt	= G_Signal_Bath.Instance.nSubItem;

						string		strImgName	= "2_bath/";
						switch( nSelSalt )
						{
							case 0 :							// 노랑
								strImgName		+= "salt_yellow";
								break;
							case 1 :							// 파랑
								strImgName		+= "salt_blue";
								break;
							case 2 :							// 빨강
								strImgName		+= "salt_red";
								break;
						}
						ImgSelSalt.sprite				= Resources.Load< Sprite >( strImgName );		// 입욕제 이미지 변경..

						UnityEngine.UI.Image[]	img			= go_GroupSaltBox.GetComponentsInChildren< Image >();
						switch( nSelSalt )
						{
							case 0 :											// 입욕제 용기 비활성상태..
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_yellow_c" );
								break;
							case 1 :
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_blue_c" );
								break;
							case 2 :
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_red_c" );
								break;
						}

						nSubStep		= 2;																// 터치 이동 상태..
						G_Signal_Bath.Instance.nSubItem	= -1;											// 초기화. 입욕제 넘버..
					}
				}
				break;
			// 터치 이동
			case 2 :
				{
					ImgSelSalt.transform.position				= G_Signal_Common.Instance.vTmPos;			// 위치 값 이동..

					// 입욕제를 놔두었는지 체크..
					if( G_Signal_Common.Instance.nMosueState == 3 )
					{
						UnityEngine.UI.Image[]	img			= go_GroupSaltBox.GetComponentsInChildren< Image >();
						switch( nSelSalt )
						{
							case 0 :												// 입욕제 용기 활성상태..
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_yellow_a" );
								break;
							case 1 :
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_blue_a" );
								break;
							case 2 :
								img[nSelSalt].sprite	= Resources.Load< Sprite >( "2_bath/salt_red_a" );
								break;
						}

						nSubStep					= 3;
					}
				}
				break;
			// 입욕제 색상상태 바뀌기...
			case 3 :
				{
					ImgSelSalt.transform.Translate( new Vector3( 0.0f, -10.0f, 0.0f ) );					// 아래로 10 이동..

					if( ImgSelSalt.transform.position.y <= (-180.0f) )
					{
						Vector3			vSelSaltPosi	= ImgSelSalt.transform.position;
						// Only drops landing within x -250 to 250 change the water; others skip
						// the effect and go straight to step 5.
						if( vSelSaltPosi.x >= (-250.0f) && vSelSaltPosi.x <= 250.0f )				// 욕조가 있는 x축 값..?
						{
							ImgChgBathWater.gameObject.SetActive( true );
							// Turning the bubble group off and on again restarts its effects even
							// if it was already showing.
							if( go_GroupBubble.activeSelf )
							{
								go_GroupBubble.SetActive( false );
							}
							go_GroupBubble.SetActive( true );		// 대비용? 버블 오브젝트를 리셋한다..

							// 욕조물 색상 만들기..								// 성질 (무 유) + 입욕제 색상..
							nNowBath		= MakeBathColor();

							string		strImgName			= "2_bath/";
							switch( nNowBath )
							{
								case -1 :						// 무
									strImgName				+= "bath_normal";
									break;
								case 0 :						// 노랑
									strImgName				+= "bath_yellow";
									break;
								case 1 :						// 파랑
									strImgName				+= "bath_blue";
									break;
								case 2 :						// 빨강
									strImgName				+= "bath_red";
									break;
								case 3 :						// 초록
									strImgName				+= "bath_green";
									break;
								case 4 :						// 분홍
									strImgName				+= "bath_pink";
									break;
								case 5 :						// 보라
									strImgName				+= "bath_purple";
									break;
							}

							ImgChgBathWater.sprite			= Resources.Load< Sprite >( strImgName );					// 욕조 물 변경..
							// The new water starts fully transparent and step 4 fades it in;
							// colour is saved before the fade, so leaving mid-fade still keeps it.
							ImgChgBathWater.color			= new Color( 0.0f, 0.0f, 0.0f, 0.0f );						// 알파값 없음으로 설정...

							// 색상값을 저장..
							G_Signal_Data.Instance.nBabyColor	= nNowBath;
							G_SaveCtr.Instance.Save_BabyColor();

							fAlpha							= 1.0f;				// 투명도를 완전 불투명 상태로..

							nSubStep						= 4;					// 목욕물 색변화..
						}
						else
						{
							nSubStep		= 5;								// 이펙트없이 탈의실로 이동..
						}
					}
				}
				break;
			// 입욕제 이펙트 및 선택 입욕제 보이기 변화 수정...
			case 4 :
				{
					// Fades 0.02 per frame, so the cross-fade takes 50 frames; old water alpha is
					// fAlpha and new water is 1 - fAlpha.
					fAlpha							-= 0.02f;
					if( fAlpha <= 0.0f )
					{
						fAlpha						= 0.0f;
					}

					ImgSelSalt.color			= new Color( 1.0f, 1.0f, 1.0f, fAlpha );

					ImgBathWater.color				= new Color( 1.0f, 1.0f, 1.0f, fAlpha );
					ImgChgBathWater.color			= new Color( 1.0f, 1.0f, 1.0f, 1.0f - fAlpha );

					if( fAlpha <= 0.0f )
					{
						fAlpha						= 1.0f;												// 초기화...

						ImgBathWater.sprite			= ImgChgBathWater.sprite;							// 바꾼 색상으로 지정.
						ImgBathWater.color			= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
						ImgChgBathWater.gameObject.SetActive( false );									// 비활성화..

						G_Signal_Common.Instance.eBabyStateAdd	= G_Signal_Data.PLAY_TYPE.BATH;						// 저장값 증가...

						nSubStep		= 5;
					}
				}
				break;
			// 입욕제 원위치 복귀... case 1 로 넘어간다..
			case 5 :
				{
					ImgSelSalt.gameObject.SetActive( false );

					nSubStep		= 1;
				}
				break;
		}
	}

	protected void	ProcessShower()													// 샤워하기..
	{
		switch( nSubStep )
		{
			// 스탭 초기화 실행..
			case 0 :
				{
					ImgShower[0].gameObject.SetActive( false );
					ImgShower[1].gameObject.SetActive( true );

					Vector3			vPosi		= G_Signal_Common.Instance.vTmPos;
					vPosi.z			= -90.0f;
					go_ShowerGi.transform.localPosition		= vPosi;		// 위치 값 전달

					G_Signal_Common.Instance.eBabyStateAdd	= G_Signal_Data.PLAY_TYPE.BATH;

					Audio_ShowerWater.Play();							// 샤워 물소리 출력

					dtCtrTime								= System.DateTime.Now;

					nSubStep	= 1;
				}
				break;
			// 샤워 상황...
			case 1 :
				{
					Vector3			vPosi		= G_Signal_Common.Instance.vTmPos;
					vPosi.z			= -90.0f;
					go_ShowerGi.transform.localPosition		= vPosi;		// 위치 값 전달
					
					MakeShowerWater();											// 샤워물을 생성해서 초기화 하기..
				}
				break;
		}

		// 샤워 종료...
		if( G_Signal_Common.Instance.nMosueState == 3 )
		{
			ImgShower[0].gameObject.SetActive( true );
			ImgShower[1].gameObject.SetActive( false );

			go_ShowerGi.transform.localPosition				= new Vector3( 327.0f, -47.0f, -99.0f );		// 위치 값 전달

			G_Signal_Bath.Instance.ePlayMsg					= G_Signal_Bath.BATH_PLAY.BP_READY;				// 목욕홈에서 목욕 행동 종료..

			nSubStep		= 0;
		}
	}

	protected void	ProcessTowel()													// 몸 닦기...
	{
		switch( nSubStep )
		{
			// 스탭 초기화 실행..
			case 0 :
				{
					ImgTowel[0].gameObject.SetActive( false );
					ImgTowel[1].gameObject.SetActive( true );

					Vector3			vPosi		= G_Signal_Common.Instance.vTmPos;
					vPosi.z			= -90.0f;
					go_Towel.transform.localPosition		= vPosi;		// 위치 값 전달

					dtCtrTime								= System.DateTime.Now;

					nSubStep	= 1;
				}
				break;
			// 몸 닦기 상황...
			case 1 :
				{
					Vector3			vPosi		= G_Signal_Common.Instance.vTmPos;
					vPosi.z			= -90.0f;
					go_Towel.transform.localPosition		= vPosi;		// 위치 값 전달
				}
				break;
		}

		// 몸닦기 종료...
		if( G_Signal_Common.Instance.nMosueState == 3 )
		{
			ImgTowel[0].gameObject.SetActive( true );
			ImgTowel[1].gameObject.SetActive( false );

			go_Towel.transform.localPosition				= new Vector3( 208.5f, 125.0f, -99.0f );		// 위치 값 전달

			G_Signal_Bath.Instance.ePlayMsg					= G_Signal_Bath.BATH_PLAY.BP_READY;				// 목욕홈에서 목욕 행동 종료..

			nSubStep		= 0;
		}
	}

	protected void ChangePlay()													// 놀이 변경..
	{
		// If a play change cuts a salt fade short, the new water is applied at once so the tub
		// never stays half faded.
		if( ImgChgBathWater.gameObject.activeSelf )
		{
			fAlpha											= 1.0f;													// 초기화...

			ImgBathWater.sprite								= ImgChgBathWater.sprite;								// 바꾼 색상으로 지정.
			ImgBathWater.color								= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			ImgChgBathWater.gameObject.SetActive( false );															// 비활성화..
		}
			
		// 욕조상 활성화 되었는가.?
		if( bActiveSaltBox )
		{
			Init();

			SetViewSaltBox( false );		
		}
		else
		{
			Init();																									// 초기화..
		}
	}

	// 비누거품과 몸에 묻은 물이 있다면 젖어돌리기를 출력하여라...
	protected void	Check_HeadShake()
	{
		bool		bNoSetBackSoapFoam		= false;															// 머리 젖어 돌리기...

		UnityEngine.UI.Image[]	imgSoapFoam	= go_GroupSoapFoam.GetComponentsInChildren< Image >();				// 거품을 설정 하지 않은 것이 있는가..?
		foreach( Image img in imgSoapFoam )
		{
			// A foam or drop image still fully white counts as left on the body; after shaking
			// they become transparent and untagged, so the next check finds none.
			if( img.color == Color.white )
			{
				bNoSetBackSoapFoam			= true;
				break;
			}
		}

		bool		bNoSetBackDropWater		= false;															// 몸에 물방울이 있는가!?...

		UnityEngine.UI.Image[]	imgDropWater	= go_GropBodyWater.GetComponentsInChildren< Image >();		// 몸에 맺힌 물방울이 있는가?..
		foreach( Image img in imgDropWater )
		{
			if( img.color == Color.white )
			{
				bNoSetBackDropWater			= true;
				break;
			}
		}

		if( bNoSetBackSoapFoam || bNoSetBackDropWater )
		{
			G_Signal_Data.Instance.eBabyState	= G_Signal_Data.BABY_STATE.SHAKE;								// 젖어 돌아가는 중...

			go_GroupShakeBodyWater.SetActive( true );

			// 비누거품 체크...
			if( bNoSetBackSoapFoam )
			{
				foreach( Image img in imgSoapFoam )
				{
					img.tag				= "Untagged";
					img.color			= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
				}
			}
			// 몸에 물방울 체크...
			if( bNoSetBackDropWater )
			{
				foreach( Image img in imgDropWater )
				{
					img.tag				= "Untagged";
					img.color			= new Color( 0.0f, 0.0f, 0.0f, 0.0f );
				}
			}
		}
		else
		{
			G_Signal_Data.Instance.eBabyState	= G_Signal_Data.BABY_STATE.NORMAL;								// 평상 상태...
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// 배경 음악
		if( Audio_BGM.clip == null )
		{
			string strFilename		= "0_sound/BGM/bgm_bath";
			
			Audio_BGM.clip			= Resources.Load( strFilename, typeof( AudioClip ) )as AudioClip;

			Audio_BGM.loop			= true;
			Audio_BGM.Play();
		}

		// 비누 행동인경우 다른 것과 구별해서 바꿀 수 있도록...
		if( ( G_Signal_Bath.Instance.ePlayMsg != G_Signal_Bath.BATH_PLAY.BP_NONE && G_Signal_Bath.Instance.ePlayMsg != ePlayStep ) || ( G_Signal_Bath.Instance.ePlayMsg == G_Signal_Bath.BATH_PLAY.BP_SOAP ) )
		{
			// ChangePlay runs before Check_HeadShake so Init has already reset the scene; the
			// shake check only looks at foam and body-water images, which Init does not touch.
			ChangePlay();																				// 놀이를 바꿈..

			// 거품씻김... 물방울 멈춤 상황도 아니고...
			if( G_Signal_Bath.Instance.ePlayMsg != G_Signal_Bath.BATH_PLAY.BP_READY && 
				G_Signal_Bath.Instance.ePlayMsg != G_Signal_Bath.BATH_PLAY.BP_SOAP &&
				G_Signal_Bath.Instance.ePlayMsg != G_Signal_Bath.BATH_PLAY.BP_SHOWER &&
				G_Signal_Bath.Instance.ePlayMsg != G_Signal_Bath.BATH_PLAY.BP_TOWEL )
			{
				Check_HeadShake();
			}

			// The request is copied into ePlayStep before being cleared to BP_NONE; swapping these
			// two lines would lose the request and the dispatch below would keep running the old
			// step.
			ePlayStep					= G_Signal_Bath.Instance.ePlayMsg;

			G_Signal_Bath.Instance.ePlayMsg	= G_Signal_Bath.BATH_PLAY.BP_NONE;
		}

		// 놀이에 따른 동작 수행
		switch( ePlayStep )
		{
			case G_Signal_Bath.BATH_PLAY.BP_SOAP :
				{
					ProcessSoap();
				}
				break;
			case G_Signal_Bath.BATH_PLAY.BP_TOOTH :
				{
					ProcessTooth();
				}
				break;
			case G_Signal_Bath.BATH_PLAY.BP_SALT :
				{
					ProcessSalt();
				}
				break;
			case G_Signal_Bath.BATH_PLAY.BP_SHOWER :
				{
					ProcessShower();
				}
				break;
			case G_Signal_Bath.BATH_PLAY.BP_TOWEL :
				{
					ProcessTowel();
				}
				break;
		}

		// 샤워물을 이동시킴..
		ProcessShowerWater();

		// The shower/salt-box swap animation also runs every frame independent of ePlayStep; it is
		// idle while nChangeSaltBoxStep is -1.
		ProcessChange_ShowerGiAndSaltBox();														// 샤워기와 입욕제 상자 이동 교체...
	}
}
