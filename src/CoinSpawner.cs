using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
    [SerializeField] private GameObject[] coins;

    // Use this for initialization
    void Start ()
    {
        // The upper bound is exclusive, so randomCoin is always a valid index and exactly one coin
        // survives.
        int randomCoin = Random.Range(0, coins.Length);
	
        for(int i = 0; i < coins.Length; i++)
        {
            if(i != randomCoin)
            {
                Destroy(coins[i]);
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}
}
