/*
 * Drives enemy spawning for one level from LMC.currentLevelData in one of two mission types. In
 * StandAndDeliver, enemies arrive at start points; in PointAtoB, enemies travel from start points
 * to paired exit points. Awake builds an SADLevelManager, sizes one object pool per enemy type,
 * collects spawn points from the scene and starts the coroutine for the mission type. Each tick
 * asks the level manager for an enemy type id and spawns that prefab at the next point in
 * round-robin order. Kill and escape events update shared LMC counters and end the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour {

    /// <summary>
    /// Static, so listeners subscribe without a reference to this component. It is raised after the
    /// delay set by levelCompleteOrBossShowDelay.
    /// </summary>
    public static event System.Action OnLevelCompleted;

    #region variables

    /// <summary>
    /// Initial wait read only by spawnRoutine; the mission coroutines wait
    /// LMC.currentLevelData.startDelay instead.
    /// </summary>
    private float mStartSpawnDelay 	= 3f;
    /// <summary>
    /// Overwritten in Awake with levelTime divided by the total enemy count, e.g. 120 / 40 = 3
    /// seconds between spawns.
    /// </summary>
    private float spawnTimer 		= 1f;		//pLevelData.levelTime/totalEnemyCount

    //Spawning
    public LevelPositionData[] SADlevelPositionData;
    /// <summary>
    /// Indexed by the level's PABLevelPosition in PABSavePoint, just as SADlevelPositionData is
    /// indexed by SADLevelPosition.
    /// </summary>
    public LevelPositionData[] PABlevelPositionData;

    public float 				levelCompleteOrBossShowDelay;

    public EnemySoldierScript 	simpleSoldierPrefab;
    public EnemyCommandoScript 	commandoPrefab;
    public EnemyHUMVScript 		humVPrefab; 
    public EnemyTankScript 		tankPrefab; 
    public EnemyCopterScript 	helicopterPrefab;

    public GameObject 			LevelCompleteFailPrefab;


    private LevelManager 		levelManagerScript;

    /// <summary>
    /// These lists stay null until saveSpawnPoints runs. The exit lists are filled only for
    /// PointAtoB levels.
    /// </summary>
    private List<GameObject> soldierStartSpawnPointList;
    private List<GameObject> tankStartSpawnPointList;
    private List<GameObject> copterStartSpawnPointList;

    private List<GameObject> soldierExitSpawnPointList;
    private List<GameObject> tankExitSpawnPointList;
    private List<GameObject> copterExitSpawnPointList;

    public LevelData 			lvlData;
    public HudScript 			hud;

    /// <summary>
    /// Same object as levelManagerScript, kept with its concrete type for the SAD- and PAB-specific
    /// id generators.
    /// </summary>
    private SADLevelManager 	sadLvlManager;

    public PlayerScript 		player;

    #endregion
    #region monobehaviour

    /// <summary>
    /// The events are static, so subscribing here and removing in OnDisable keeps one handler per
    /// enabled instance. It also stops a disabled component from still receiving calls.
    /// </summary>
    private void OnEnable(){
        EnemyScript.OnEnemyExit 	+= enemyExitPAB;
        EnemyScript.OnEnemyKilled   += enemyKilled;
    }

    private void OnDisable(){
        EnemyScript.OnEnemyExit 	-= enemyExitPAB;
        EnemyScript.OnEnemyKilled   -= enemyKilled;
    }


    /// <summary>
    /// Ignored once gameplay is over. The escape is counted and logged even if the player is
    /// already dead, but then neither the loss check nor the HUD update runs.
    /// </summary>
    private void enemyExitPAB(){
        if(!LMC.gameplayOver){
            LMC.g_enemiesEscaped++;

            GAManager.LogDesignEvent(
                "Level"+Constants.Selected_Level+":EnemyEscaped"+LMC.g_enemiesEscaped
            );

            if(player.isPlayerDead())
                return;
            // Reaching the level's escape limit kills the player with overwhelming damage; with a
            // limit of 5, the fifth escape ends the run.
            if(LMC.g_enemiesEscaped>=LMC.currentLevelData.PABEscapeCount){
                player.setDamage(999999f);
                LMC.gameplayOver = true;
            }
            hud.updateHUD();
        }
    }

    private void enemyKilled(){
        // The count is derived from the remaining counter, so it includes this kill only if
        // LMC.g_enemyUnitsRemaining was lowered before the event fired; e.g. 20 total and 5
        // remaining logs 15.
        int killed =
            getLevelManager().getTotalEnemies()-
            LMC.g_enemyUnitsRemaining;

        GAManager.LogDesignEvent(
            "Level"+Constants.Selected_Level+":EnemyKilled"+killed
        );
        // Setting gameplayOver at once stops later kills from scheduling a second level-complete.
        // It also makes escape events no-ops during the delay.
        if(!LMC.gameplayOver && LMC.g_enemyUnitsRemaining <= 0){
            Invoke("showLevelComplete",levelCompleteOrBossShowDelay);
            LMC.gameplayOver = true;
        }
    }

    private void Awake(){

        // Test mode uses the inspector's lvlData, so the scene can run without a level chosen
        // elsewhere.
        if(LMC.isTestMode){ 
            LMC.currentLevelData	= lvlData;
        }

        // Both fields point to one SADLevelManager. It must exist before the remaining count and
        // spawn timer are set, since both read its total.
        levelManagerScript = sadLvlManager =
            new SADLevelManager(LMC.currentLevelData);

        LMC.g_enemyUnitsRemaining = sadLvlManager.getTotalEnemies();
        spawnTimer = LMC.currentLevelData.levelTime/sadLvlManager.getTotalEnemies();

        // Pools and spawn point lists must be filled before startSpawning, because the coroutines
        // spawn from both.
        createPools();

        switch(LMC.currentLevelData.missionType){
        case LevelData.MissionType.StandAndDeliver:
            saveSpawnPoints(LMC.currentLevelData.SADLevelPosition);
            break;
        case LevelData.MissionType.PointAtoB:
            saveSpawnPoints(LMC.currentLevelData.PABLevelPosition);
            break;
        }
        startSpawning();
    }

    private void createPools(){ 
        // The class is written onto four prefabs before their pools are made, so pooled copies
        // made from them carry it.
        if(LMC.currentLevelData.unitType == LMC.EnemyClass.Cop){
            simpleSoldierPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            commandoPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            humVPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            tankPrefab.animScript.eClass = LMC.EnemyClass.Cop;
        }
        else{
            simpleSoldierPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            commandoPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            humVPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            tankPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
        }

        // enemyCount is indexed by the same type ids the spawner uses: 0 soldier, 1 commando, 2
        // HUM-V, 3 helicopter, 4 tank.
        ObjectPool.CreatePool(
            simpleSoldierPrefab,
            LMC.currentLevelData.enemyCount[0]
        );
        ObjectPool.CreatePool(
            commandoPrefab,
            LMC.currentLevelData.enemyCount[1]
        );
        ObjectPool.CreatePool(
            humVPrefab,
            LMC.currentLevelData.enemyCount[2]
        );
        ObjectPool.CreatePool(
            helicopterPrefab,
            LMC.currentLevelData.enemyCount[3]
        );
        ObjectPool.CreatePool(
            tankPrefab,
            LMC.currentLevelData.enemyCount[4]
        );
    }

    /// <summary>
    /// Coroutines are started by method name, so renaming either routine breaks spawning without a
    /// compile error; they can also be stopped by that name.
    /// </summary>
    public void startSpawning(){
        switch(LMC.currentLevelData.missionType){
        case LevelData.MissionType.StandAndDeliver:
            StartCoroutine("SADSpawnRoutine");
            break;
        case LevelData.MissionType.PointAtoB:
            StartCoroutine("PointAtoBpawnRoutine");
            break;
        }
    }

    /// <summary>
    /// Waits mStartSpawnDelay, then spawns ids from generateEnemySpawnId and draws a fresh gap
    /// after each spawn, e.g. 425 / 100f = 4.25 seconds. Once no units remain, it waits and raises
    /// OnLevelCompleted itself.
    /// </summary>
    private IEnumerator spawnRoutine(){
        yield return new WaitForSeconds(mStartSpawnDelay);

        while(LMC.g_enemyUnitsRemaining>0){
            if(!Methods.isPaused())
            {
                spawnEnemy(
                    levelManagerScript.generateEnemySpawnId()
                );
                spawnTimer = Methods.getRandomNumber(300,550)/100f;
            }

            yield return new WaitForSeconds(spawnTimer);
        }
        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);
        if (OnLevelCompleted != null)
            OnLevelCompleted ();
    } 
    private void showLevelComplete(){
        if (OnLevelCompleted != null)
            OnLevelCompleted ();
    }
    /// <summary>
    /// Uses the fixed spawnTimer from Awake. A paused tick spawns nothing but still waits a full
    /// interval. The loop ends when the remaining count reaches zero, and level completion is left
    /// to enemyKilled.
    /// </summary>
    private IEnumerator SADSpawnRoutine(){
        yield return new WaitForSeconds(LMC.currentLevelData.startDelay); 

        while(LMC.g_enemyUnitsRemaining>0){
            if(!Methods.isPaused())
            { 
                spawnEnemy(sadLvlManager.generateSADEnemyId());
            } 
            yield return new WaitForSeconds(spawnTimer);
        }
    } 


    /// <summary>
    /// Loops until the coroutine is stopped or its object is destroyed. Nothing spawns while the
    /// game is paused, after gameplay ends, or while 12 or more units are counted in the scene.
    /// </summary>
    private IEnumerator PointAtoBpawnRoutine(){
        yield return new WaitForSeconds(LMC.currentLevelData.startDelay);
        
		while(true){
            if(!Methods.isPaused() && LMC.gameplayOver==false && LMC.totalEnemyUnitsInScene<12)
            {
                spawnEnemy(
                    sadLvlManager.generatePABEnemyId()
                );
                LMC.totalEnemyUnitsInScene++;
            } 
            yield return new WaitForSeconds(spawnTimer);
        }
    }

    /// <summary>
    /// Dispatches on mission type, because SAD spawns have no exit point while PAB spawns need one.
    /// </summary>
    private void spawnEnemy(int pEnemyType){
        switch(LMC.currentLevelData.missionType){
        case LevelData.MissionType.StandAndDeliver:
            spawnEnemySAD(pEnemyType);
            break;
        case LevelData.MissionType.PointAtoB:
            spawnEnemyPAB(pEnemyType);
            break;
        }
    }
    #endregion 

    #region spawning


    private void spawnEnemySAD(int pEnemyType){ 
        // Id 404 means there is nothing to spawn, so it returns at once.
        if(pEnemyType == 404){ 
            return;
        }


        switch(pEnemyType){
        case 0: //Simple soldier
            EnemySoldierScript enemySoldier =
                simpleSoldierPrefab.Spawn(
                    getSoldierStartFixedSpawnPoint()
                );
            enemySoldier.playStepSound();
            enemySoldier.onSoldierSpawnSAD(
                sadLvlManager.getEnemyData(0)
            );
            break;
        case 1: //Commando
            EnemyCommandoScript enemyCommando = 
                commandoPrefab.Spawn(
                    getSoldierStartFixedSpawnPoint()
                );
            enemyCommando.onRocketSpawnSAD(
                sadLvlManager.getEnemyData(1)
            );
            break;
        case 2: //HUM-V
            EnemyHUMVScript enemyHumv =
                humVPrefab.Spawn(
                    getTankStartFixedSpawnPoint()
                );
            enemyHumv.onHUMVSpawnSAD(
                sadLvlManager.getEnemyData(2)
            );
            break;
        case 4: //Tank
            EnemyTankScript enemyTank =
                tankPrefab.Spawn(
                    getTankStartFixedSpawnPoint()
                );
            enemyTank.onTankSpawnSAD(
                sadLvlManager.getEnemyData(4)
            );
            break;
        case 3: //Helicopter
            EnemyCopterScript enemyCopter =
                helicopterPrefab.Spawn(
                    getCopterStartFixedSpawnPoint()
                );
            enemyCopter.onCopterSpawnSAD(
                sadLvlManager.getEnemyData(3)
            );
            break;
        // Squad id: each member id goes back through spawnEnemy. The rest of the squad is dropped
        // once Constants.totalSpawn exceeds the level's total.
        case -1: //Gang spawn
            int[] enemies =
                levelManagerScript.getEnemySquad();
            for(int i=0;i<enemies.Length;i++){
                if(Constants.totalSpawn>levelManagerScript.getCurrentLevelTotalEnemies()){
                    return;
                }
                spawnEnemy(enemies[i]);
            }
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Uses the same type ids as spawnEnemySAD, but each spawn also takes the next exit Transform
    /// from the matching list. Squad id -1 spawns nothing here.
    /// </summary>
    private void spawnEnemyPAB(int pEnemyType){
        if(pEnemyType == 404){
            return;
        }


        switch(pEnemyType){
        case 0: //Simple soldier
            EnemySoldierScript enemySoldier =
                simpleSoldierPrefab.Spawn(
                    getSoldierStartFixedSpawnPoint()
                );
            enemySoldier.playStepSound();
            enemySoldier.onSoldierSpawnPAB(
                sadLvlManager.getEnemyData(0),
                getSoldierExitFixedSpawnPoint()
            );
            break;
        case 1: //Commando
            EnemyCommandoScript enemyCommando = 
                commandoPrefab.Spawn(
                    getSoldierStartFixedSpawnPoint()
                );
            enemyCommando.onRocketSpawnPAB(
                sadLvlManager.getEnemyData(1),
                getSoldierExitFixedSpawnPoint()
            );
            break;
        case 2: //HUM-V
            EnemyHUMVScript enemyHumv =
                humVPrefab.Spawn(
                    getTankStartFixedSpawnPoint()
                );
            enemyHumv.onHUMVSpawnPAB(
                sadLvlManager.getEnemyData(2),
                getTankExitFixedSpawnPoint()
            );
            break;
        case 4: //Tank
            EnemyTankScript enemyTank =
                tankPrefab.Spawn(
                    getTankStartFixedSpawnPoint()
                );
            enemyTank.onTankSpawnPAB(
                sadLvlManager.getEnemyData(4),
                getTankExitFixedSpawnPoint()
            );
            break;
        case 3: //Helicopter
            EnemyCopterScript enemyCopter =
                helicopterPrefab.Spawn(
                    getCopterStartFixedSpawnPoint()
                );
            enemyCopter.onCopterSpawnPAB(
                sadLvlManager.getEnemyData(3),
                getCopterExitFixedSpawnPoint()
            );
            break;
        case -1: //Gang spawn
            //NO Squad in Point A to B
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Cursors into the six point lists, one each for soldier, tank and copter starts and exits.
    /// Each advances by one per call and wraps to zero.
    /// </summary>
    private int spc = 0;
    private int tpc = 0;
    private int cpc = 0;
    private int espc = 0;
    private int etpc = 0;
    private int ecpc = 0;

    /// <summary>
    /// Round-robin: with 3 points, the positions come out 0, 1, 2, 0, ... An empty list makes the
    /// index access throw.
    /// </summary>
    private Vector3 getSoldierStartFixedSpawnPoint(){
        if(spc == soldierStartSpawnPointList.Count)spc = 0;
        return soldierStartSpawnPointList[spc++].transform.position;
    }

    private Vector3 getTankStartFixedSpawnPoint(){
        if(tpc == tankStartSpawnPointList.Count)tpc = 0;
        return tankStartSpawnPointList[tpc++].transform.position;
    }

    private Vector3 getCopterStartFixedSpawnPoint(){
        if(cpc == copterStartSpawnPointList.Count)cpc = 0;
        return copterStartSpawnPointList[cpc++].transform.position;
    }

    /// <summary>
    /// In PAB spawns, each start getter is followed by the matching exit getter, and both lists are
    /// built to equal length. So start point sN is always paired with exit point eN.
    /// </summary>
    private Transform getSoldierExitFixedSpawnPoint(){
        if(espc == soldierExitSpawnPointList.Count)espc = 0;
        return soldierExitSpawnPointList[espc++].transform;
    }

    private Transform getTankExitFixedSpawnPoint(){
        if(etpc == tankExitSpawnPointList.Count)etpc = 0;
        return tankExitSpawnPointList[etpc++].transform;
    }

    private Transform getCopterExitFixedSpawnPoint(){
        if(ecpc == copterExitSpawnPointList.Count)ecpc = 0;
        return copterExitSpawnPointList[ecpc++].transform;
    }
    #endregion

    /// <summary>
    /// lvlPos indexes SADlevelPositionData or PABlevelPositionData, depending on the mission type.
    /// </summary>
    private void saveSpawnPoints(int lvlPos){
        switch(LMC.currentLevelData.missionType){
        case LevelData.MissionType.StandAndDeliver:
            SADSavePoint(lvlPos);
            break;
        case LevelData.MissionType.PointAtoB:
            PABSavePoint(lvlPos);
            break;
        }
    } 

    /// <summary>
    /// Every direct child of each parent becomes a start point, in hierarchy order; no exit lists
    /// are built for this mode.
    /// </summary>
    private void SADSavePoint(int lvlPos){
        soldierStartSpawnPointList = new List<GameObject>();
        foreach(Transform child in SADlevelPositionData[lvlPos].SoldierSpawnPointParent.transform)
            soldierStartSpawnPointList.Add(child.gameObject);

        tankStartSpawnPointList = new List<GameObject>();
        foreach(Transform child in SADlevelPositionData[lvlPos].TankSpawnPointParent.transform)
            tankStartSpawnPointList.Add(child.gameObject);

        copterStartSpawnPointList = new List<GameObject>();
        foreach(Transform child in SADlevelPositionData[lvlPos].CopterSpawnPointParent.transform)
            copterStartSpawnPointList.Add(child.gameObject);
    }

    /// <summary>
    /// Each parent needs children named "Start" and "Exit". If one is missing, FindChild returns
    /// null and the .gameObject access throws.
    /// </summary>
    private void PABSavePoint(int lvlPos){
        GameObject start = null;
        GameObject end = null;

        //Soldier
        soldierStartSpawnPointList 	= new List<GameObject>();
        soldierExitSpawnPointList 	= new List<GameObject>();

        start 	= PABlevelPositionData[lvlPos].SoldierSpawnPointParent.transform.FindChild("Start").gameObject;
        end 	= PABlevelPositionData[lvlPos].SoldierSpawnPointParent.transform.FindChild("Exit").gameObject;

        saveStartAndExitPoints(start,end,
            soldierStartSpawnPointList,soldierExitSpawnPointList
        );

        //Tank
        tankStartSpawnPointList 	= new List<GameObject>();
        tankExitSpawnPointList 		= new List<GameObject>();

        start 	= PABlevelPositionData[lvlPos].TankSpawnPointParent.transform.FindChild("Start").gameObject;
        end 	= PABlevelPositionData[lvlPos].TankSpawnPointParent.transform.FindChild("Exit").gameObject;

        saveStartAndExitPoints(start,end,
            tankStartSpawnPointList,tankExitSpawnPointList
        );

        //Copter
        copterStartSpawnPointList 	= new List<GameObject>();
        copterExitSpawnPointList 	= new List<GameObject>();

        start 	= PABlevelPositionData[lvlPos].CopterSpawnPointParent.transform.FindChild("Start").gameObject;
        end 	= PABlevelPositionData[lvlPos].CopterSpawnPointParent.transform.FindChild("Exit").gameObject;

        saveStartAndExitPoints(start,end,
            copterStartSpawnPointList,copterExitSpawnPointList
        );
    }

    /// <summary>
    /// The number of pairs comes from start's child count, and children are looked up by name, so
    /// start must hold s0..sN-1 and exit must hold e0..eN-1. With 3 start children, this pairs
    /// s0-e0, s1-e1 and s2-e2; a missing name throws.
    /// </summary>
    private void saveStartAndExitPoints(GameObject start,GameObject exit,List<GameObject> startList,List<GameObject> endList){
        for(int i=0;i<start.transform.childCount;i++){
            startList.Add(start.transform.FindChild("s"+i).gameObject);
            endList.Add(exit.transform.FindChild("e"+i).gameObject);
        }
    } 


    /// <summary>
    /// Returns the SADLevelManager built in Awake; it is null before Awake runs.
    /// </summary>
    public SADLevelManager getLevelManager(){
        return sadLvlManager;
    }
} 
