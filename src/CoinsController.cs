/*
 * Keeps a fixed pool of Coin objects and lays them out on each loaded level. Start builds the pool
 * from firstCoinObject, and GetCoin hands the coins out in a repeating cycle. When a level
 * finishes loading, coins go on every platform's win-coin places, at random on train helper
 * points, and on a random share of the parking places. Each coin is tagged with its platform index
 * as chunkID. Only chunks 0 and 1 start visible; EnableCoins and DisableCoins switch the other
 * chunks on and off, and unloading the level hides every coin.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CoinsController : MonoBehaviour
{

    private static CoinsController instance;
    public static CoinsController Instance 
    {
        get 
        {
            if (instance == null) 
            {
                // Resolved lazily on first access and cached; if no instance is in the scene, this
                // logs an error and returns null.
                instance = FindObjectOfType(typeof(CoinsController)) as CoinsController;

                if (instance == null) 
                {
                    Debug.LogError("[DoGo] CoinsController not found!");
                }
            }
            
            return instance;
        }
    }

    public GameObject firstCoinObject;
    public int buforLength = 100;
    public float coinRotDelta = 40;

    Coin[] coinsBufor;
    int buforIndex;

    void Start()
    {
        List<Text> textList = UnityProxy.FindComponents<Text>( gameObject );
        if( textList != null ) { LanguageHelper.AddonTMPUGUI( textList );}

        // LevelManager.Instance must already exist when Start runs, because the level load and
        // unload handlers are registered here.
        LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
        LevelManager.Instance.OnLevelUnload += HandleLevelUnload;
        
        Transform myTransform = transform;

        coinsBufor = new Coin[buforLength];

        Vector3 homePos = Vector3.zero;

        for(int i=0; i<coinsBufor.Length; i++)
        {
            // Slot 0 is firstCoinObject itself, so the template also serves as a pool coin. Its
            // local position becomes the home position that every clone copies.
            if(i == 0)
            {
                coinsBufor[i] = firstCoinObject.GetComponent<Coin>();
                homePos = coinsBufor[i].transform.localPosition;
            }
            else
            {
                coinsBufor[i] = Instantiate(firstCoinObject).GetComponent<Coin>();
                // Clones are parented to this controller so their localPosition matches the
                // template's space.
                coinsBufor[i].transform.parent = myTransform;
                coinsBufor[i].transform.localPosition = homePos;
            }
        }
    }
    
    Coin GetCoin()
    {
        // Wraps around when the end is passed. With the default length of 100, the 101st request
        // returns slot 0 again and overwrites its earlier placement. The index carries over
        // between levels, because nothing here resets it.
        if(buforIndex >= coinsBufor.Length) buforIndex = 0;

        return coinsBufor[buforIndex++];
    }

    void HandleLevelLoadIsDone()
    {
        ScenePrefabsManager spm = FindObjectOfType<ScenePrefabsManager>();

        // Counts the parking places on all platforms; this sizes the flat arrays below that gather
        // them.
        int all = 0;
        for(int i=0; i<spm.levelPlatforms.Length; i++)
        {   
            all += spm.levelPlatforms[i].parking.currentParkingPlacesTrans.Length;
        }


        Transform[] emptyParkingPlaces = new Transform[all];
        int[] emptyParkingPlacesPlatformID = new int[all];

        int emptyParkingPlacesIndex = 0;


        int usedCoins = 0;
        // Rotation offset passed to each coin; it grows by coinRotDelta per coin, e.g. 0, 40, 80
        // with the default.
        float delta = 0;

        for(int i=0; i<spm.levelPlatforms.Length; i++)
        {
            for(int winCoinIndex=0; winCoinIndex<spm.levelPlatforms[i].winCoinPlaces.Length; winCoinIndex++)
            {
                GetCoin().Init(spm.levelPlatforms[i].winCoinPlaces[winCoinIndex].position, delta, false, i);
                delta += coinRotDelta;
                usedCoins++;
            }

            for(int n=0; n<spm.levelPlatforms[i].parking.currentParkingPlacesTrans.Length; n++)
            {
                // Records the platform index next to each flattened parking place, so a random
                // pick later still knows its chunk.
                emptyParkingPlacesPlatformID[emptyParkingPlacesIndex] = i;
                emptyParkingPlaces[emptyParkingPlacesIndex] = spm.levelPlatforms[i].parking.currentParkingPlacesTrans[n];
                emptyParkingPlacesIndex++;
            }

            for(int tIndex=0;tIndex<spm.levelPlatforms[i].trains1.Length;tIndex++)
            {
                if(spm.levelPlatforms[i].trains1[tIndex] != null)
                {
                    // Each of the two helper points on a train gets a coin with about 50% chance.
                    // These coins use the Init overload that takes no rotation offset.
                    if(Random.Range(0,1.0f) > 0.5f)
                    {
                        Transform coinPos = spm.levelPlatforms[i].trains1[tIndex].GetCoinPosHelperA();
                        if(coinPos != null)
                        {
                            GetCoin().Init(coinPos, true, i);
                        }
                    }

                    if(Random.Range(0,1.0f) > 0.5f)
                    {
                        Transform coinPos = spm.levelPlatforms[i].trains1[tIndex].GetCoinPosHelperB();
                        if(coinPos != null)
                        {
                            GetCoin().Init(coinPos, true, i);
                        }
                    }
                }
            }
        }

        // The share of parking places that get coins rises with the level: below 10 it is 0.2,
        // from 10 it is 0.3, from 20 it is 0.4, and from 30 on it is 0.5. For example, level 25
        // with 12 places gives RoundToInt(4.8) = 5 coins.
        float coinRate = 0.2f;

        if(LevelManager.currentLevelID >= 30)
        {
            coinRate = 0.5f;
        }
        else if(LevelManager.currentLevelID >= 20)
        {
            coinRate = 0.4f;
        }
        else if(LevelManager.currentLevelID >= 10)
        {
            coinRate = 0.3f;
        }

        int randomCoinsPerChunk = Mathf.RoundToInt(all * coinRate);

        bool[] excluded = new bool[all];

        for(int i=0; i<randomCoinsPerChunk; i++)
        {
            int index = -1;

            int safeGuardAgainstInfinityLoop = 0;
            // Redraws until it finds a parking place not already picked. After 10000 tries it logs
            // an error and keeps the last index it drew.
            do
            {
                if(safeGuardAgainstInfinityLoop++ > 10000)
                {
                    Debug.LogError("[DoGo] WD exp!");
                    break;
                }

                index = Random.Range(0, all);
            }
            while( excluded[index] );

            excluded[index] = true;

            // The triple-coin chance is 10% per platform index. Platform 0 never gets one,
            // platform 3 has 30%, and from platform 10 on the chance reaches 1.0.
            bool isWouldBeTripleCoin = (Random.Range(0,1.0f) < (0.1f * emptyParkingPlacesPlatformID[index]) );


            GetCoin().Init(emptyParkingPlaces[index].position, delta, isWouldBeTripleCoin, emptyParkingPlacesPlatformID[index]);

            delta += coinRotDelta;
            usedCoins++;
        }


        for(int i=0; i<coinsBufor.Length; i++)
        {
            if(coinsBufor[i].used)
            {
                // Only pooled coins marked used are touched. Coins on the first two chunks are
                // shown now; the rest stay inactive until EnableCoins is called for their chunk.
                if(coinsBufor[i].chunkID == 0 || coinsBufor[i].chunkID == 1)
                {
                    coinsBufor[i].gameObject.SetActive(true);
                }
                else
                {
                    coinsBufor[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void HandleLevelUnload()
    {
        // Calls Hide on every pooled coin, whether or not it was used this level.
        for(int i=0; i<coinsBufor.Length; i++)
        {
            coinsBufor[i].Hide();
        }
    }

    public void EnableCoins(int chunkID)
    {
        // Activates only the used coins whose chunkID matches; coins on other chunks keep their
        // state.
        for(int i=0; i<coinsBufor.Length; i++)
        {
            if(coinsBufor[i].used)
            {
                if(coinsBufor[i].chunkID == chunkID)
                {
                    coinsBufor[i].gameObject.SetActive(true);
                }
            }
        }
    }

    public void DisableCoins(int chunkID)
    {
        // The counterpart to EnableCoins: deactivates the used coins of one chunk and leaves the
        // rest alone.
        for(int i=0; i<coinsBufor.Length; i++)
        {
            if(coinsBufor[i].used)
            {
                if(coinsBufor[i].chunkID == chunkID)
                {
                    coinsBufor[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
