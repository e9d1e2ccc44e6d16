/*
 * Deactivates a tower once the player is more than 20 units past it along x, taking the player
 * Transform from SpawnManager on Start and again on each enable.
 */
using UnityEngine;

public class Tower : MonoBehaviour {

    public Transform playerPos;

	// Use this for initialization
	void Start () {
        playerPos = Singleton<SpawnManager>.Instance.player;
    }

    void OnEnable(){
       playerPos = Singleton<SpawnManager>.Instance.player;
    }

    public void setPlayerPos(Transform pos){
        this.playerPos = pos;
    }
	
	// Update is called once per frame
	void Update () {
        if (this.playerPos.position.x - transform.position.x > 20){
            this.gameObject.SetActive(false);
        }
	}
}
