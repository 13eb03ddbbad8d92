/*
 * Plays a random-named idle clip on PlayerMove's animator after ten seconds without moving, but
 * only when Owner is set and mcCode is neither MC_1 nor MC_2.
 */
using UnityEngine;

public class PlayerAnimationContraller:MonoBehaviour {
	public Transform qipao;
	public float animaTime;

	private PlayerMove playerMove;
	// Use this for initialization
	void Start () {
		playerMove=GetComponent<PlayerMove>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!playerMove.moving&&(playerMove.Owner)&&(playerMove.mcCode!="MC_1")&&(playerMove.mcCode!="MC_2")){
			//动画10秒间隔
			animaTime+=Time.deltaTime;
			//daiji随机
			if(animaTime>10){
				int count=Random.Range(1,8);//随机产生的随机数永远小于设置的max
				count=5;
				playerMove.animator_FM.Play("daiji"+count);
				
				// Resetting restarts the ten-second wait; the timer is not cleared while moving,
				// so it resumes from where it stopped.
				animaTime=0;
			}
		}

		
		
		
	}
	public void DestroyQIPao(){
		if(qipao!=null){
			if(qipao.childCount>0){
				Destroy(qipao.GetChild(0).gameObject);
			}
		}
	}
}
