/*
 * Runs an endless level along the x axis. Each frame Update compares the player's x against the
 * last environment piece and the last tower, takes the next ones from the selected worldSpawner's
 * pools, and turns forward movement into score. SpawnTower also places enemies on the tower's
 * tagged points. killedEnemy and gotCombo add to the same score. gameOver judges and saves the
 * result, reports achievements and leaderboards, and may show an ad. resetSpawn clears pools and
 * counters to start a fresh run, and setWorld swaps the world prefab before resetting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnManager : Singleton<SpawnManager> {

	public float groundHeight = 1f;

	public GameObject evn;
	public float latestSpawnPos;
	public Transform player;
	public int round;

	public GameObject enemy;
	public float latestPos;

	public float score;
    int comboTotal;
    public int enemykillCount;

    public UIManager ui;

	public float latestSpawnedTowerPos; 

	public AudioSource musicMenu;
	public AudioSource musicInGame;

	public bool hasPlayed;

	public worldSpawner selectedWorld;
    public int selectedWorldID = 0;
    public List<worldSpawner> worlds;

	private Knight playerClass;

    int highScore;
    public int HighScore {
        get {
            return highScore;
        }
        set {
            highScore = value;
        }
    }
    
    public int offlineHS;

    void Start(){
		round = 0;
        offlineHS = 0;
		playerClass = player.GetComponent<Knight> ();
		ui.returnToStart ();

		GooglePlayGames.PlayGamesPlatform.Activate ();
		this.latestPos = 0f;
		// The callback ignores its success flag, so skins are loaded from achievements whether or
		// not sign-in worked.
		Social.localUser.Authenticate ((bool success) => {
			MainManager.Instance.loadSkinsFromAchievements();
		});

        this.enemykillCount = 0;


    }

	

	void Update () {
		float playerPos = player.localPosition.x;
		// A new environment piece goes distanceBetweenEvn past the last one once the player is
		// within spawnDistance of it, so ground stays ahead of the player.
		if(playerPos > (latestSpawnPos - selectedWorld.spawnDistance)){
			Spawn (latestSpawnPos + selectedWorld.distanceBetweenEvn);
		}

        // Tower gaps shrink with distance. Below x 20 the gap is 6.5 to 15 minus x²/200²·5, so at
        // x 10 the upper bound is about 14.99. Between 20 and 600 the random gap loses
        // x²/600²·towerSpawnDistance·0.3, which is 0.075·towerSpawnDistance at x 300. From 600 on,
        // the upper bound is fixed at 30% of towerSpawnDistance.
        if (playerPos > (latestSpawnedTowerPos - selectedWorld.spawnDistance)){
            if(playerPos < 20){
                SpawnTower(latestSpawnedTowerPos + Random.Range(6.5f, 15f - Mathf.Pow(player.localPosition.x, 2)/Mathf.Pow(200, 2) * 5)); 
            }else if(playerPos < 600){
                SpawnTower(latestSpawnedTowerPos + Random.Range(selectedWorld.spawnDistance - 2.5f, selectedWorld.towerSpawnDistance) - Mathf.Pow(player.localPosition.x, 2)/Mathf.Pow(600, 2) * selectedWorld.towerSpawnDistance * 0.3f);
            }else{
                SpawnTower(latestSpawnedTowerPos + Random.Range(selectedWorld.spawnDistance - 2.5f, selectedWorld.towerSpawnDistance * 0.3f));           
            }
        }

		// Score grows by the x covered since the last frame, so moving backwards lowers it;
		// resetSpawn zeroes latestPos together with score.
		score += playerPos- this.latestPos;
		ui.setScore ((int)this.score);
		this.latestPos = playerPos;
	}
    

	void Spawn(float pos){
        selectedWorld.enviromentPool.spawnRandomGo(new Vector2(pos, 0.0f));
        latestSpawnPos = pos;
	}


	void SpawnTower(float pos){
        Vector2 spawnPos = new Vector2(pos, groundHeight);
        GameObject spawnedTower = selectedWorld.towerPool.spawnRandomGo(spawnPos);
		this.latestSpawnedTowerPos = spawnPos.x;
        
		List<Transform> spawnPoses = spawnedTower.GetComponentsInChildren<Transform>().Where(t => t.CompareTag("SpawnPos")).ToList();

		spawnPoses.ForEach (c => {
			// Random.Range(0,10) yields 0 to 9, so a point gets an enemy with odds that grow with
			// the player's x. At x 0 the bound is 4, a 40% chance. From x 300 the bound is 11 or
			// more, so every point is filled. Towers at x 20 or less get no enemies, which leaves
			// the first tower from resetSpawn empty.
			if(Random.Range(0,10) < (Mathf.Pow(player.localPosition.x, 2)/Mathf.Pow(300, 2) * 7 + 4)){
                if(spawnPos.x > 20f)
                {
                    selectedWorld.enemyPool.spawnRandomGo(c.position);
                }
				
			}
			});


        List<Transform> shieldSpawnPoses = spawnedTower.GetComponentsInChildren<Transform>().Where(t => t.CompareTag("ShieldSpawnPos")).ToList();

        // Shield points use the same odds and the same x 20 limit but draw from
        // secondaryEnemyPool.
        shieldSpawnPoses.ForEach(c => {
            if (Random.Range(0, 10) < (Mathf.Pow(player.localPosition.x, 2) / Mathf.Pow(300, 2) * 7 + 4)){
                if (spawnPos.x > 20f)
                {
                    selectedWorld.secondaryEnemyPool.spawnRandomGo(c.position);
                    Debug.Log("SPAWNED SHIELDER");
                }
                
            }
        });


        int amountSpawned = UnityEngine.Random.Range(1, 3);

       
	}

	public void gameOver(){

        // The old record is read before any save, so both the delayed game over screen and the
        // comparison below judge against it.
        int prevScore = MainManager.Instance.getHighscoreResult(selectedWorldID);

		this.playerClass.getComboScore();

        Debug.Log("HIGH SCORE IS " + MainManager.Instance.getHighscoreResult(selectedWorldID));

        StartCoroutine(displayGameOverUI(0.1f, prevScore, this.score));

        if (prevScore < this.score)
        {
            if(this.score > 150f){
               UniRate.Instance.LogEvent(true);
            }
            

            // The record is stored only when the score, truncated to an int, is under 1.1 times
            // the distance plus 20 per kill plus comboTotal, the same amounts Update, killedEnemy
            // and gotCombo add. Example: x 200, 4 kills and comboTotal 20 give 300, so a score of
            // 300 (ratio 1.0) is saved and 340 (about 1.13) is not.
            if ((int)(score) / (float)((int)player.localPosition.x + enemykillCount*20 + comboTotal) < 1.1) {
               MainManager.Instance.setHighscoreResult(selectedWorldID, (int)this.score, "jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok2");
                Debug.Log("SAVED SCORE:   " + MainManager.Instance.getHighscoreResult(selectedWorldID));
            }else{
                Debug.Log("FALSE HIGHSCORE");
            }
            
        }

        MainManager.Instance.addStats(this.enemykillCount, 1, (int)player.localPosition.x, playerClass.amountDashes, playerClass.amountJumps, 1, (int)this.score);
        MainManager.Instance.saveState("jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok");

        switch (selectedWorldID)
        {
            case 0:
                //0
                if (this.score >= 50)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD0_SCORE_50>");
                    Debug.Log("score over 50");
                }

                if (this.score >= 150){
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD0_SCORE_150>");
                }

                if (this.score >= 300){
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD0_SCORE_300>");
                }

                if (this.score >= 500){
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD0_SCORE_500>");
                }

                if (this.score >= 1500){
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD0_SCORE_1500>");
                }

                // Each leaderboard gets the stored record for its world, not this run's score.
                Social.ReportScore(MainManager.Instance.getHighscoreResult(0), "LEADERBOARD_DISTANCE_ID", (bool success) => { });
                break;
            case 1:
                //1
                if (this.score >= 200)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD1_SCORE_200>");
                }

                if (this.score >= 500)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD1_SCORE_500>");
                }

                if (this.score >= 1500)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD1_SCORE_1500>");
                }

                Social.ReportScore(MainManager.Instance.getHighscoreResult(1), "LEADERBOARD_MID_DISTANCE_ID", (bool success) => { });
                break;
            case 2:
                //2

                if (this.score >= 200)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD2_SCORE_200>");
                }

                if (this.score >= 500)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD2_SCORE_500>");
                }

                if (this.score >= 1500)
                {
                    OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_WORLD2_SCORE_1500>");
                }

                Social.ReportScore(MainManager.Instance.getHighscoreResult(2), "LEADERBOARD_HARD_DISTANCE_ID", (bool success) => { });
                break;
        }

        // Thresholds are strict, so exactly 5 kills does not reach the first one.
        if (this.enemykillCount > 5)
        {
            OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_KILL_5>");
        }

        if (this.enemykillCount > 15)
        {
            OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_KILL_15>");
        }

        if (this.enemykillCount > 30)
        {
            OnlineManager.Instance.SubmitAchievementProgress("<ACHIEVEMENT_ID_KILL_30>");
        }

        // round counts only runs scoring over 70; on every sixth such run with ads enabled, an ad
        // follows after 0.4 seconds.
        if(score > 70f){
            round++;
        }


        if (score > 70f && round != 0 && (round % 6) == 0 && Singleton<MainManager>.Instance.adsEnabled) {

            // Random.Range(1,10) returns 1 to 9, so values 1 to 6 pick the regular ad and 7 to 9
            // the UIManager one, a 6 to 3 split.
            if (UnityEngine.Random.Range(1, 10) < 7){
                StartCoroutine(activateAd(0.4f));
            }else{
                StartCoroutine(activateChristmasAd(0.4f));
            }

        }
    }

    IEnumerator activateAd(float time){
        yield return new WaitForSeconds(time);
        AdsManager.Instance.ShowAd();
    }

    IEnumerator displayGameOverUI(float time, int worldHS, float scored){
        yield return new WaitForSeconds(time);
        ui.gameOver((int)scored, (worldHS < this.score));
    }

    IEnumerator activateChristmasAd(float time){
        yield return new WaitForSeconds(time);
        Singleton<UIManager>.Instance.displayChristmasAd();
    }


	public void resetSpawn(bool fromStart){
		latestSpawnPos = 0f;
		latestSpawnedTowerPos = 0f;
        

        // From the menu after the tutorial was seen, this only shows skin select and returns,
        // leaving the world untouched; StartGame on that screen then calls back with false to
        // build the run. A first visit shows the tutorial and falls through to the reset.
        if(fromStart){
			if (!hasPlayed) {
				ui.setTut (true);
				playerClass.Respawn (hasPlayed);
			}else{
                ui.setSkinSelect();  
                ui.gameOverFalse(); 
              	return;
            }
		} else {
			playerClass.Respawn();
		}
		Debug.Log ("trying to reset");

		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}

        selectedWorld.towerPool.despawnAll();
        selectedWorld.enemyPool.despawnAll();
        selectedWorld.secondaryEnemyPool.despawnAll();
        selectedWorld.enviromentPool.despawnAll();

		ui.gameOverFalse ();

		latestPos = 0;
		score = 0;
        comboTotal = 0;
        enemykillCount = 0;
        playerClass.amountDashes = 0;
        playerClass.amountJumps = 0;

		Singleton<UIManager>.Instance.comboMeter.activate (false);

		// The run restarts with ground at 0 and a tower at 10, and Update continues from these
		// because both latest positions were zeroed above.
		Spawn (0);
		SpawnTower(10);
        musicInGame.Play();
        musicMenu.Stop();
	}

	public void tutorialFinished(){
		ui.setTut (false);
		this.hasPlayed = true;
		playerClass.Respawn (this.hasPlayed);
    }

    /// <summary>
    /// Each kill is worth 20 points, the weight gameOver uses for kills when judging the score.
    /// </summary>
    public void killedEnemy(){
        this.enemykillCount++;
        this.score += 20;
        Debug.Log("killedEnemy and enemy");
    }

    public void gotCombo(int combo){
        this.comboTotal += combo;
        this.score += combo;

        Debug.Log("Go combo of score: " + combo);
    }

    public void setWorld(int worldID){
        // Picking another world shows the loading screen and swaps it a frame later; picking the
        // current one just resets. selectedWorldID changes here at once, while the coroutine works
        // from its own argument.
        if (this.selectedWorldID != worldID)
        {
            ui.loadingScr();
            StartCoroutine(setWorldNextFrame(worldID));
        }
        else {
            this.resetSpawn(true);
        }
        this.selectedWorldID = worldID;
    }

    IEnumerator setWorldNextFrame(int worldID){
        // Lets a frame pass after loadingScr before the old world is destroyed.
        yield return 0;
        Destroy(this.selectedWorld.cameraBG);
        Destroy(this.selectedWorld.gameObject);

        worldSpawner worldRef = this.worlds.ElementAt(worldID);

        selectedWorld = Instantiate(worldRef.gameObject, Vector3.zero, Quaternion.identity).GetComponent<worldSpawner>();
        selectedWorld.gameObject.SetActive(true);
        selectedWorld.cameraBG = Instantiate(worldRef.cameraBG, Vector3.zero, Quaternion.identity);
        selectedWorld.cameraBG.SetActive(true);
        selectedWorld.cameraBG.transform.parent = Singleton<MainManager>.Instance.audio.transform;
        selectedWorld.cameraBG.transform.localPosition = Vector3.zero;
        
        // Destroy completes at the end of a frame, so waiting one more frame lets the old world go
        // before resetSpawn uses the new one.
        yield return 0;
        this.resetSpawn(true); 
        
    }
}
