/*
 * Drives one machine row in the scrolling list. While ScrollViewAnimation has scrolling on, State
 * runs every frame and compares the row's container world y with the five reference heights held
 * by GashaponManager. From that it slides the row sideways and switches it between a small and a
 * big look. The band around the third height shows the big look, the price and, during an active
 * special window, the hot badge, and it makes this row's ruleEgg the manager's target.
 * SetGashaponManager must be called before Start and State, because both read the manager.
 */
using UnityEngine;
using System;

public class ScrollObject : MonoBehaviour {

	public UISprite sprite;
	
	public UISprite hot;
	public UISprite new_sprite;
	
	public UISprite bcSprite;
	
	public UISprite costSprite;
	public UILabel costLabel_1;
	public UILabel costLabel_2;
	
	private GashaponManager gashaponManager;
	
	public RuleEgg ruleEgg;
    //元数据
    private Color discountColor = Color.white;
    /// <summary>
    /// Sizes are written as Vector3 and narrowed to Vector2, so z is dropped; they hold the line
    /// and back sprite sizes for the small and big looks.
    /// </summary>
    private Vector2 smallSprite = new Vector3(610, 90);
    private Vector2 smallBackSprite = new Vector3(590, 70);
    private Vector3 smallBackPos = new Vector3(-303, 2, 0);
    private Vector2 bigSprite = new Vector3(842, 200);
    private Vector2 bigBackSprite = new Vector3(816, 180);
    private Vector3 bigBackPos = new Vector3(-426, 2, 0);
    //目标位置
    private float slideRate;
    /// <summary>
    /// Row's local position captured in Start; State rewrites its x and keeps y at 0.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// Set to the parent in Start, so any value assigned in the inspector is replaced.
    /// </summary>
    public Transform container;
    public Transform costContainer;
    
    /// <summary>
    /// When true, the row starts in the small look with its cost hidden.
    /// </summary>
    public bool firstItem = false;
    

	// Use this for initialization
	void Start () 
    {
		discountColor = SceneSingleInstance.GetInstance().GetColor(252,231,127, 255);
        pos = transform.localPosition;
        container = transform.parent;
		
		if(ruleEgg!=null){
			if(ruleEgg.IsNew == 1){
				new_sprite.enabled = true;
			}else{
				new_sprite.enabled = false;
			}
			bcSprite.spriteName = "Gashapon_" + ruleEgg.ECode + "_1";
			if(ruleEgg.NeedType == "1" || ruleEgg.NeedType =="Gold"){
				costSprite.spriteName = "ClothesShop_CoinIconSmall";
			}else if(ruleEgg.NeedType == "2" || ruleEgg.NeedType =="Money"){
				costSprite.spriteName = "ClothesShop_DiamondIconSmall";
			}else if(ruleEgg.NeedType == "3" || ruleEgg.NeedType =="Beike"){
				costSprite.spriteName = "Shop_Beike_BigICON";
			}
			
			int isSpecial = 0;
			if(ruleEgg.IsSpecial == 1 && DateTime.Parse(ruleEgg.SpecialStart) < DateTime.Now && DateTime.Parse(ruleEgg.SpecialEnd) > DateTime.Now){
				isSpecial = 1;
			}
			
			if(isSpecial == 1){
				// NGUI [s] markup strikes through the normal price, and costLabel_2 then shows the
				// special price.
				costLabel_1.text = "[s]" + ruleEgg.NeedCount.ToString() + "[/s]";
				costLabel_1.color = discountColor;
				costLabel_2.enabled = true;
				
				// Places the second label 50 units past the first one's width: x 10 with width 40
				// gives 100.
				costLabel_2.transform.localPosition = new Vector3( ((costLabel_1.transform.localPosition.x) + costLabel_1.width + 50),0,0);
				
				costLabel_2.text = ruleEgg.SpecialCount.ToString();
			}else{
				costLabel_1.text = ruleEgg.NeedCount.ToString();
			}
		}
		
		
		 // 70 units of x offset per item spacing; for example, a spacing of 0.2 gives a rate of
		 // 350.
		 slideRate = (70/(gashaponManager.itemPosition_1 - gashaponManager.itemPosition_2));
		
		if(firstItem == true){
			costContainer.gameObject.SetActive(false);
			if(sprite.spriteName != "Gashapon_LineSmall"){
				sprite.spriteName = "Gashapon_LineSmall"; 
				sprite.width = (int)smallSprite.x;
				sprite.height = (int)smallSprite.y;
				
				if(ruleEgg != null){
					bcSprite.spriteName = "Gashapon_" + ruleEgg.ECode + "_1";
					
					if(hot.enabled == true){
						hot.enabled = false;
					}
					if(costContainer.gameObject.activeSelf == true){
						costContainer.gameObject.SetActive(false);
					}
				}else{
					bcSprite.spriteName = "Gashapon_ND000_1";
				}
				
				bcSprite.width = (int)smallBackSprite.x;
				bcSprite.height = (int)smallBackSprite.y;
				bcSprite.transform.localPosition = smallBackPos;
				
				sprite.depth = 4;
				bcSprite.depth = 5;
			}
		}
	}

	public void SetGashaponManager(GashaponManager obj)
    {
		gashaponManager = obj;
	}
	
	//*状态 必须设置 SetGashaponManager
	public void State()
    {
		 // The bands are tested from above itemPosition_1 down to below itemPosition_5. At exactly
		 // a midpoint between two heights no branch matches, so the row stays as it is.
		 if(container.position.y > gashaponManager.itemPosition_1){//向下滑

			// Past the top, the row moves quickly to the right: 0.01 above gives x = -750 + 35 =
			// -715.
			pos.x = -750 + (container.position.y - gashaponManager.itemPosition_1)*3500;
			transform.localPosition = pos;
				
			if(transform.localPosition.y != 0){
				pos = transform.localPosition;
				pos.y = 0;
				transform.localPosition = pos;
			}
		}else if(container.position.y <= gashaponManager.itemPosition_1){//向上滑
			 if(container.position.y > ((gashaponManager.itemPosition_3 + gashaponManager.itemPosition_2)/2))
             {


				// With a rate of 350 and a container 0.1 below itemPosition_1, x = -750 - 35 =
				// -785.
				pos.x = -750 - ((gashaponManager.itemPosition_1-container.position.y)* slideRate);
				transform.localPosition = pos;
				
				
				// The sprite name acts as a state flag, so the small-look swap runs once per band
				// entry and not every frame.
				if(sprite.spriteName != "Gashapon_LineSmall")
                {
					sprite.spriteName = "Gashapon_LineSmall"; 
					sprite.width = (int)smallSprite.x;
					sprite.height = (int)smallSprite.y;
					
					if(ruleEgg != null){
						bcSprite.spriteName = "Gashapon_" + ruleEgg.ECode + "_1";
						
						if(hot.enabled == true){
							hot.enabled = false;
						}
						if(costContainer.gameObject.activeSelf == true){
							costContainer.gameObject.SetActive(false);
						}
					}else{
						bcSprite.spriteName = "Gashapon_ND000_1";
					}
					
					bcSprite.width = (int)smallBackSprite.x;
					bcSprite.height = (int)smallBackSprite.y;
					bcSprite.transform.localPosition = smallBackPos;
					
					sprite.depth = 4;
					bcSprite.depth = 5;
				}
			}else if(container.position.y<((gashaponManager.itemPosition_3+gashaponManager.itemPosition_2)/2) && container.position.y>((gashaponManager.itemPosition_3+gashaponManager.itemPosition_4)/2)){
					if(transform.localPosition.y != 0){
						pos = transform.localPosition;
						pos.y = 0;
						transform.localPosition = pos;
					}
					
					
					if(sprite.spriteName != "Gashapon_LineBig"){
						sprite.spriteName = "Gashapon_LineBig"; 
						sprite.width = (int)bigSprite.x;
						sprite.height = (int)bigSprite.y;
						
						if(ruleEgg!=null){
							
							// The hot badge is turned on only during an active special window, and
							// the small look turns it off again.
							if(ruleEgg.IsSpecial == 1 && DateTime.Parse(ruleEgg.SpecialStart) < DateTime.Now && DateTime.Parse(ruleEgg.SpecialEnd) > DateTime.Now){
								if(hot.enabled == false){
									hot.enabled = true;
								}
							}
							
							if(costContainer.gameObject.activeSelf == false){
								costContainer.gameObject.SetActive(true);
							}
							
							bcSprite.spriteName = "Gashapon_" + ruleEgg.ECode;
						}else{
							bcSprite.spriteName = "Gashapon_ND000";
						}
						
						bcSprite.width = (int)bigBackSprite.x;
						bcSprite.height = (int)bigBackSprite.y;
						bcSprite.transform.localPosition = bigBackPos;
						
						sprite.depth = 6;
						bcSprite.depth = 7;
					}
					
					// The rID check stops the target from being reset every frame while the row
					// stays in focus.
					if(ruleEgg!=null && gashaponManager!=null && gashaponManager.rID != ruleEgg.EId){
						gashaponManager.SetRuleEgg(ruleEgg);
						gashaponManager.ResetTargetItem(ruleEgg);
					}
					
			}else if(container.position.y>gashaponManager.itemPosition_5 && container.position.y<((gashaponManager.itemPosition_3+gashaponManager.itemPosition_4)/2)){
						
						// Below focus, x moves left in proportion to the height above
						// itemPosition_5.
						pos.x = -750 - ((container.position.y - gashaponManager.itemPosition_5)* slideRate);
						transform.localPosition = pos;
						
						
						if(sprite.spriteName != "Gashapon_LineSmall"){
							sprite.spriteName = "Gashapon_LineSmall"; 
							sprite.width = (int)smallSprite.x;
							sprite.height = (int)smallSprite.y;
							
							if(ruleEgg!=null){
								if(hot.enabled == true){
									hot.enabled = false;
								}
								if(costContainer.gameObject.activeSelf == true){
									costContainer.gameObject.SetActive(false);
								}
								
								bcSprite.spriteName = "Gashapon_" + ruleEgg.ECode + "_1";
							}else{
								bcSprite.spriteName = "Gashapon_ND000_1";
							}
							
							bcSprite.width = (int)smallBackSprite.x;
							bcSprite.height = (int)smallBackSprite.y;
							bcSprite.transform.localPosition = smallBackPos;
							
							sprite.depth = 4;
							bcSprite.depth = 5;
						}
						
			}else if(container.position.y<gashaponManager.itemPosition_5){
								// Past the bottom, the row moves quickly to the right, mirroring
								// the top band.
								pos.x = -750 + ((gashaponManager.itemPosition_5-container.position.y)*3500);
								transform.localPosition = pos;
								
								if(transform.localPosition.y != 0){
									pos = transform.localPosition;
									pos.y = 0;
									transform.localPosition = pos;
								}
			}
		}
	}
}
