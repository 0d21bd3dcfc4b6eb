/*
 * Builds a row of cables and a row of ports by cloning one sample of each at fixed x steps. Every
 * cable gets a random colour from the pool and a recorded start position, and this object is then
 * widened to match the port count. The running x offsets start at each sample's own x and grow
 * with every clone, so they must be read before spawning.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	public Color[] CableColorsPool;
	public GameObject GameCableSample;
	public GameObject GamePortSample;
	public int NombreDePorts;
	public int PortOffset;
	private float PortsRedundantPortOfset;
	public int CableOffset;
	private float CableRedundantPortOfset;
	private float ScaleFactor;

	void Awake () {
		
		GameCableSample.renderer.material.color=CableColorsPool[Random.Range(0,CableColorsPool.Length)];
		GameCableSample.GetComponent<scr_Cable>().SetInitialposition(GameCableSample.transform.position);
		PortsRedundantPortOfset=GamePortSample.transform.position.x;
		CableRedundantPortOfset=GameCableSample.transform.position.x;
		ScaleFactor=transform.localScale.x*NombreDePorts;
		SpawnObject(NombreDePorts,GameCableSample);
		SpawnObject(NombreDePorts,GamePortSample);
		ResizeConnecteur();

	}


	void SpawnObject(int NumberOfObjects,GameObject Objecttospawn)
	{
//Generation des cables et ports
		GameObject cableclone;
		Vector3 vect;
		// The loop runs one fewer time than the count because the sample already in the scene is
		// the first object. With 4 ports, offset 2 and a sample at x=1, the clones land at x=3, 5
		// and 7.
		for(int i=0;i<NumberOfObjects-1;i++) {
			if(Objecttospawn.tag=="Port")
			{

				PortsRedundantPortOfset+=PortOffset;
				Instantiate(Objecttospawn,new Vector3(PortsRedundantPortOfset, Objecttospawn.transform.position.y,Objecttospawn.transform.position.z),Quaternion.identity);

		

			}
			else{

				Debug.Log(CableRedundantPortOfset);
				CableRedundantPortOfset+=CableOffset;
				vect=new Vector3(CableRedundantPortOfset, Objecttospawn.transform.position.y,Objecttospawn.transform.position.z);
				cableclone=(GameObject)Instantiate(Objecttospawn,vect,Quaternion.identity);
				cableclone.renderer.material.color=CableColorsPool[Random.Range(0,CableColorsPool.Length)];
				cableclone.GetComponent<scr_Cable>().SetInitialposition(vect);
			}
		}

	}

	void GenerateObjectsNumber()
	{
	}

	void ResizeConnecteur()
	{
		transform.localScale=new Vector3(ScaleFactor,transform.localScale.y,transform.localScale.z);
		transform.position+=new Vector3(transform.localScale.x/3,0f,0f);

	}
	// Update is called once per frame
	void Update () {
	
	}
}
