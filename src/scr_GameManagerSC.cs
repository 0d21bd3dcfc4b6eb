using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(AudioSource))]
public class scr_GameManagerSC : MonoBehaviour
{
	public scr_Enums.TYPE_AVATAR_MENU difficulty;
	private bool CallLastInvoke;
	private float magnitudeSum;
	//variable contenant le nombre de cellules enfin d'actifver
	public int nbreSmartCell;							
	//timer pour finir le puzzle avant la défaite du joueur
	public float timeMaxForFinish;
	//Gameobject prefab de la cellule
	public GameObject smartCell;						
	//Liste contenant tout les PNJ de la scene
	public List<scr_NPCBehavior> persNonJoueurs;		
	//liste des cellules
	public List<scr_SmartCellFliker> smartCells;		

	//texture present dans la barre en bas
	public Texture RouteurTexture;						
	//delay before switching to the next scene
	public float timeToSwitchScene;
	//delay between two NPCs of the end vague
	public float PNJVagueIndexDelay;
	//extra size of the NPC picture highlighted by the vague
	public float VagueScaleFactor;
	//variable composant le timer bar 
	public scr_Time timer;								
	//variable regardant si le joueur a gagné
	private bool win;									
	//variable contenant le nb de smart cellules actif
	private int actifSmartCellCounter;					
	//type du pnj 
	private scr_NPCBehavior.PNJType lastShownPNJ;
	//variable contenant le son du depot d'une cellule
	public AudioClip Depot;								
	//variable contenant le son du retrait d'une cellule
	public AudioClip Retire;							
	//composant audioSource
	private AudioSource _audioSource;					
	//index holder
	private int rng;
	private int PNJindex;
	//float containing timer
	private float startVagueTime;
	//bool used to run once in the OnGui
	private bool RunOnce;
	//Const floats to adapt to different resolution
	private float RouteurBarW;
	private float RouteurBarH;
	//const floats to adapt the padding of the elements of the Route of the GUI
	public float RouteurBarWMargin;
	public float RouteurBarHMargin;
	//floats used to adjust the position and size of the route GUI element
	public float XRouteurBarPercent,
	YRouteurBarPercent,
	WidthRouteurBarPercent,
	HeightRouteurBarPercent;
	//Owner size and position
	private float Routx;
	private float Routy;
	private float Routw;
	private float Routh;

	//float const to specify the size of the PNJ pictures in the BarGui
	private float PNjObjectWidth;
	private float PNjObjectHeight;

	//Const to adjust the padding between the NPC pictures in the BarGui
	public float NPCInBarWidthMargin; 
	public float NPCInBarHeightMargin; 

	//Variables to facilitate the calculus of the graphical position on the bar gui of the NPCs
	private int nbr_Cases_MaxOnALine;
	private int nbr_PNJ;
	private float nbr_Lignes;
	private float groupWidth;
	private float groupHeight;
	private float screenWidth;
	private float screenHeight;
	private float groupX;
	private float groupY;

	//Listes of the Rects containing the rects of the npc pictures
	List<Rect> Rects;
	//Secondary background for a gui picture
	public Texture aBackground;
	//tiemr que l'on attend avant de tomber
	private bool startdelay;
	//Bonus de reussite pour le niveau debutant
	public float bonusReussite;
	//Boolean value to change upon certain events to stop the game
	public bool StopTheGame;
	//string received by the server with game informations
	private string msggame;
	//this variable is use when the game is over, to position view the last view
	private Rect LastPositionOnScene;

	//to get smartCellCounter decreate
	private int cellsInHand;
	//GameObject to store end of game GUI
	private GameObject endGameGUI;

	//Predropcell prefab
	public GameObject UIEndGame,PreUIDropCell,PreUIResolvePuzzle, PreUIGeek;

	//Data manager to access data manager methods
	private scr_DataManager DataManager;
	//var to know if preuidrop cell already created
	private bool PREUIDROPCELLAlready;
	private bool PREUIResolvedAlready;
	//Preui geek piture storage
	private GameObject preUiGeekDrawedOnTheScreen;

	//To adjust the position of the npc pictures in the case where gui is wider then higher
	private float diff;

	public bool GameDidNotStart { get; set; }

	/// <summary>
	/// Adds every "PNJ"-tagged object that has a scr_NPCBehavior, then the "Boss" object, to
	/// whatever persNonJoueurs already holds. Start runs this before GetCellsPositionOnGui because
	/// the bar layout is sized by this count.
	/// </summary>
	private void InitPNJ()
	{
		GameObject[] tab = GameObject.FindGameObjectsWithTag("PNJ");
		
		foreach (GameObject pnj in tab)
		{
			if(pnj.GetComponent<scr_NPCBehavior>() != null)
			{
				persNonJoueurs.Add(pnj.GetComponent<scr_NPCBehavior>());
			}
		}
		
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		
		if(boss != null)
		{
			persNonJoueurs.Add(boss.GetComponent<scr_NPCBehavior>());
		}
		
		if(persNonJoueurs == null)
		{
			Invoke("InitPNJ",0.5f);
		}
	}
	
	void Awake()
	{
		_audioSource = GetComponent<AudioSource>();

		
	}
	
	//init function of the script
	void Start()
	{
		//Set the index to 0 to start the vague process
		PNJindex = 0;
		//Initialize value to move the group in the screen
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		// These overwrite any inspector values. At 1920x1080 each relay icon is 0.06*1920 = 115.2
		// wide and 0.08*1080 = 86.4 high.
		WidthRouteurBarPercent = 0.06f;
		HeightRouteurBarPercent = 0.08f;
		RouteurBarH = screenHeight * HeightRouteurBarPercent;
		RouteurBarW = screenWidth * WidthRouteurBarPercent;
		CallLastInvoke = false;
		//Set run once to true
		RunOnce = true;
		//Initiate the texture of pregeek
		PreUiGeekDrawedOnTheScreen = null;

		//Initiate Preui Drop and resolve
		PREUIDROPCELLAlready = false;
		PREUIResolvedAlready = false;

		//Initiate data manager component reference
		DataManager = GetComponent<scr_DataManager>();

		//Init the id list
		IDs = new List<int>();
		
		//Start the timer
		GameDidNotStart = true;
		//stop the game when the timer hit 0
		StopTheGame = false;
		//create myself a list of 4powerX element
		Rects = new List<Rect>();
		//correction d'un pb d'affichage lié à l'IG
		nbreSmartCell = Mathf.Abs(nbreSmartCell);
		
		// The level's time limit comes from timeMaxForFinish.
		timer = gameObject.GetComponent<scr_Time>();
		
		timer.MaxTime = timeMaxForFinish ;
		//met le player sur perdant
		win = false;
		//(qui peut monter jusqu'a nbreSmartCell)
		//on met à 0 le compteur de smartcell actif
		actifSmartCellCounter = 0;
		//initialisation de pnjs par tag							
		//fill the vectorPnj with all the pnj recuperate    
		InitPNJ();	
		//prepare to draw my npc in the canvas using the Rect  
		Rects = GetCellsPositionOnGui();
		
		// The end screen is created once, far from the scene, and stays in endGameGUI. Update later calls
		// ActivateGUI on it with the result.
		endGameGUI = (GameObject)Instantiate(UIEndGame,new Vector3(1000,1000,1000),Quaternion.identity);  
	}

	//GUI generator -dev-
	void OnGUI()
	{
		//set the cell positions on the bar gui
		Rects = GetCellsPositionOnGui();

		//Initiate bar's positions and size
		RouteurBarH = screenHeight * HeightRouteurBarPercent;
		RouteurBarW = screenWidth * WidthRouteurBarPercent;
		Routx = screenWidth * XRouteurBarPercent;
		Routy = screenHeight * YRouteurBarPercent;
		// The relay bar's width fits nbreSmartCell icons with a margin on both sides of each. With
		// 3 cells, 115.2 icons and a margin of 5: 3*115.2 + 4*5 = 365.6.
		Routw = RouteurBarW * nbreSmartCell + (nbreSmartCell + 1) * RouteurBarWMargin;
		Routh = RouteurBarH + 2 * RouteurBarHMargin;

		//if Rects have been initialized correctly
		if(!this.GetCellsPositionOnGui().Equals(null))
		{
			//Create the begin Group
			if(actifSmartCellCounter != 0)
				cellsInHand = nbreSmartCell - actifSmartCellCounter;
			else
				cellsInHand = nbreSmartCell;
			//group the smart cell route icon
			GUI.BeginGroup(new Rect(Routx,Routy,Routw,Routh));
			if(cellsInHand != 0)
			{
				// Only cells still in hand are drawn. Icon i sits at (i+1)*margin + i*width, so
				// icon 2 is at 3*5 + 2*115.2 = 245.4.
				for(int i = 0; i < cellsInHand; i++)
				{
					//Architecture :
					// 1iem marge + (1iem * nb_case act) + (taille * nb_case_actives) + 2iem marge + (2iem * nb_case)+(taille*nb_case_actives) + ...
				
					LastPositionOnScene = new Rect((i + 1) * RouteurBarWMargin + RouteurBarW * i,RouteurBarHMargin,RouteurBarW,RouteurBarH);
					GUI.DrawTexture(LastPositionOnScene,RouteurTexture,ScaleMode.ScaleToFit);
				}
			}
			//finish the grouping
			GUI.EndGroup();
			
			// The extra VagueScaleFactor in the height leaves room for the enlarged picture of the
			// end vague.
			GUI.BeginGroup(new Rect(groupX + diff, groupY,groupWidth,groupHeight + VagueScaleFactor));
			//if the rect communication form the preparing cell groupe is alive
			if(Rects != null)
			{
				//if the player didn't win all over the 2 cell used :
				// we draw all the npc on the smartcell puzzle
				if(StopTheGame == false)
				{
					// While the game runs, every NPC is drawn happy or sad at its normal size.
					DrawNPCOnTheBar(persNonJoueurs);
				}else
				{
					//if there s some not connected npc left : we draw theme on the aera

					if(PNJindex < nbr_PNJ)
					{
						// End vague: NPCs before PNJindex are drawn normally, and the one at
						// PNJindex is drawn enlarged if connected. Once PNJindex reaches nbr_PNJ,
						// the whole bar is drawn normally.
						DrawNPCOnTheBarWhithLastIndex(PNJindex);

						Rect aRect = new Rect();
						aRect.x = persNonJoueurs[PNJindex].PosInTheBar.x;
						// The highlight grows by VagueScaleFactor and moves up by half of it plus
						// 3. With a factor of 20, a 100x100 picture at y 10 becomes 120x120 at y
						// -3.
						aRect.y = persNonJoueurs[PNJindex].PosInTheBar.y - (VagueScaleFactor / 2 + 3);
						aRect.width = persNonJoueurs[PNJindex].PosInTheBar.width + VagueScaleFactor;
						aRect.height = persNonJoueurs[PNJindex].PosInTheBar.height + VagueScaleFactor;
						
						if(persNonJoueurs[PNJindex].IsConnected == true)
						{
							GUI.DrawTexture(aRect, aBackground, ScaleMode.StretchToFill, true, 10.0f);

							GUI.DrawTexture(aRect,persNonJoueurs[PNJindex].HappyTexture,ScaleMode.StretchToFill, true, 10.0f);
						}
					}
					else
					{
						//fill with happy and sad pnj
						DrawNPCOnTheBar(persNonJoueurs);
					}

					// RunOnce stamps the start of each step, so PNJindex advances once per
					// PNJVagueIndexDelay seconds, however many times OnGUI runs per frame.
					if(RunOnce.Equals(true))
					{
						//Set the time when a vague is raised
						startVagueTime = Time.time;
						RunOnce = false;

					}

					if((Time.time - startVagueTime) >= PNJVagueIndexDelay)
					{
						//if the time defined since beginning meet the time of the process we make a new vague
						RunOnce = true;
						PNJindex ++;
					}

				}



			}
			GUI.EndGroup();
		}
	}

	//GUI generator -dev-

	public void DrawNPCOnTheBarWhithLastIndex(int lastindex)
	{
		//if the lastindex is not at 0
		if(lastindex != 0)
		{
			// With lastindex 0 only NPC 0 is drawn. Otherwise NPCs 0 to lastindex-1 are drawn.
			for(int i = 0; i < lastindex; i++)
			{
				if(persNonJoueurs[i].IsConnected == true)
				{
					//we first draw a background
					GUI.DrawTexture(persNonJoueurs[i].PosInTheBar, aBackground, ScaleMode.StretchToFill, true, 10.0f);

					GUI.DrawTexture(persNonJoueurs[i].PosInTheBar,persNonJoueurs[i].HappyTexture,ScaleMode.StretchToFill, true, 10.0f);
				}
				else
				{
					GUI.DrawTexture(persNonJoueurs[i].PosInTheBar,persNonJoueurs[i].SadTexture,ScaleMode.StretchToFill, true, 10.0f);
				}
			}
		}
		else
		{
			//We process the first pnj behavior
			if(persNonJoueurs[0].IsConnected == true)
			{
				//we first draw a background
				GUI.DrawTexture(persNonJoueurs[0].PosInTheBar, aBackground, ScaleMode.StretchToFill, true, 10.0f);
				
				GUI.DrawTexture(persNonJoueurs[0].PosInTheBar,persNonJoueurs[0].HappyTexture,ScaleMode.StretchToFill, true, 10.0f);
			}
			else
			{
				GUI.DrawTexture(persNonJoueurs[0].PosInTheBar,persNonJoueurs[0].SadTexture,ScaleMode.StretchToFill, true, 10.0f);
			}
		}
	}

	//GUI generator -dev-
	public void DrawNPCOnTheBar(List<scr_NPCBehavior> NPCS)
	{
		//Draw all the pnj on the bar
		foreach(scr_NPCBehavior pnj in NPCS)
		{
			//if the smartcell already processed
			if (pnj.Id < Rects.Count)
			{
				//Check if connected
				if(pnj.IsConnected == true)
				{
					//we first draw a background
					GUI.DrawTexture(pnj.PosInTheBar, aBackground, ScaleMode.StretchToFill, true, 10.0f);

					GUI.DrawTexture(pnj.PosInTheBar,pnj.HappyTexture,ScaleMode.StretchToFill, true, 10.0f);
				}
				else
				{
					GUI.DrawTexture(pnj.PosInTheBar,pnj.SadTexture,ScaleMode.StretchToFill, true, 10.0f);
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when neither tutorial UI object can be found by name.
	/// </summary>
	public bool isTutoOver()
	{
		bool over = false;
		gtuto1 = GameObject.Find("pre_UI_Tuto_SC_01");
		gtuto2 = GameObject.Find("pre_UI_Tuto_SC_02");
		if(gtuto1 == null && gtuto2 == null)
		{
			over = true;
		}
		return over;
	}

	void Update()
	{
		//if game start trigger == true & game did not start = true, we set the timer to start to facilitate the setting up of the in game animation
		//This should trigger only one time
		if(GameDidNotStart.Equals(false) && !timer.IsStart)
		{
			// The timer starts once, after GameDidNotStart has been cleared; timer.IsStart keeps
			// this from repeating.
			timer.StartTimer();

			if(PREUIDROPCELLAlready.Equals(false))
			{
				//data manager calls 
				if(DataManager.GetFirstPlaySC().Equals(true))
				{
					// On first play the timer is paused and the drop-cell help is shown, once
					// only.
					timer.StartPause();
					PREUIDROPCELLAlready = true;
					//We instantiate the preDropCell
					Instantiate(PreUIDropCell,new Vector3(1000,1000,1000),Quaternion.identity);
				}
			}
		}
		
		//check for the game over in time
		if(timer.IsFinish == false)
		{
			// The win check runs before any input each frame. After a win the timer is paused
			// rather than finished, so this branch runs again on every following frame.
			if(AreAllNPCOnnected() == true)
			{

				GameObject rincement = GameObject.FindGameObjectWithTag("SC_UIResolve");
				if(rincement != null)
				{
					DestroyImmediate(rincement);
				}
				
				win = true;
				
				if(endGameGUI != null)
				{
					endGameGUI.GetComponentInChildren<scr_EndGame>().ActivateGUI(true, difficulty);
				}
				
				//write the game manager
				timer.StartPause();
				StopTheGame = true;
				// CallLastInvoke makes sure the scene switch is scheduled only once, even though
				// this branch repeats.
				if(CallLastInvoke.Equals(false))
				{
					Invoke("SwitchToTheNextScreen",timeToSwitchScene);
					CallLastInvoke = true;
				}
				
			} 
			else
			{
				GameObject[] objs = GameObject.FindGameObjectsWithTag("SmartCell");
				// All cells are placed but some NPCs are still unconnected, so the timer is paused
				// and the resolve-puzzle help is shown once.
				if(actifSmartCellCounter.Equals(nbreSmartCell))
				{
					if(win.Equals(false) && PREUIResolvedAlready.Equals(false))
					{
						PREUIResolvedAlready = true;
						timer.StartPause();
						Instantiate(PreUIResolvePuzzle,new Vector3(1000,1000,1000),Quaternion.identity);
					}
					if(objs != null)
					{
						
						
						// In both branches every object tagged SmartCell, removed ones included,
						// has Fliker set.
						for(int i = 0; i < objs.Length; i++)
						{
							if(objs[i].GetComponentInChildren<scr_SmartCellFliker>() != null)
							{
								objs[i].GetComponentInChildren<scr_SmartCellFliker>().Fliker = true;
								
							}
						}
					}
					
				}else
				{			
					if(objs != null)
					{
						
						
						for(int i = 0; i < objs.Length; i++)
						{
							if(objs[i].GetComponentInChildren<scr_SmartCellFliker>() != null)
							{
								objs[i].GetComponentInChildren<scr_SmartCellFliker>().Fliker = true;
							}
						}
					}
				}

				
				//update lasts modifications to the camera
				ControlSmart();

			}
			
			//verify if the game must be stop or not
			if(StopTheGame.Equals(false))
			{
				//if the player did not crash and did not win the game, we enabled the player
				if (GameDidNotStart.Equals(false)  && win.Equals(false))

				{
					// Only the first touch is read.
					if(Input.touchCount > 0)
					{
						Touch touch = Input.GetTouch(0);
						
						if (touch.phase == TouchPhase.Moved)
						{
							// Finger travel is added up over the whole touch, so a tap can be told
							// apart from a drag.
							magnitudeSum += touch.deltaPosition.magnitude;
						}
						
						if (touch.phase == TouchPhase.Ended)
						{
							// A touch counts as a tap only if it moved 30 pixels or less in total.
							// The sum is reset on every release.
							if (magnitudeSum <= 30f) {
								ActionOverTouch(touch.position);
							}
							magnitudeSum = 0f;
						}
					}				
				}
				
			}
			
			
		}else
		{
			//if the time is out ===> game over
			win = false;
			
			// Running out of time always ends as a loss.
			if(win.Equals(false))
			{
				if(endGameGUI != null)
				{
					endGameGUI.GetComponentInChildren<scr_EndGame>().ActivateGUI(false,difficulty);
				}
				
				timer.StartPause();
				StopTheGame = true;
				if(CallLastInvoke.Equals(false))
				{
					Invoke("SwitchToTheNextScreen",timeToSwitchScene);
					CallLastInvoke = true;
				}
			}
		}
	}

	public void SwitchToTheNextScreen()
	{

		//Chekcing of the success condition
		if(tutorialScene01.Equals(false) && tutorialScene02.Equals(false))
		{
			// Outside the tutorials a loss scores 0, and a win scores from the time left. The
			// scene names come from the enum names, so those names must match the scene names.
			if(win.Equals(false))
			{
				this.GetComponent<scr_GotToSceneScore>().GoToSceneScore(0);
			}
			else
			{
				//Get the islandpart totalScore to give to the GOtoScene method,
				this.GetComponent<scr_GotToSceneScore>().GoToSceneScore(scr_Score.CalculeScoreSmartCell(timer.TimeRemaining));
			}
		}
		else if (tutorialScene01.Equals(true))
		{
			//Chekcing of the success condition
			if(win.Equals(false))
			{
				// Tutorial 01 is replayed on a loss; a win moves on to tutorial 02.
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellTUTO_01));
			}
			else
			{
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellTUTO_02));
			}
		}
		else
		{
			//Chekcing of the success condition
			if(win.Equals(false))
			{
				// This branch covers every case where tutorialScene01 is false and tutorialScene02
				// is true. A loss replays tutorial 02, and a win goes to the rookie level.
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellTUTO_02));
			}
			else
			{
				Application.LoadLevel(System.Convert.ToString(scr_Enums.LIST_LEVEL.scn_SmartCellRookie));
			}
		}
	}
	
	private void ActionOverTouch(Vector3 touchPosition)
	{
		// Taps are ignored while the timer is paused.
		if(!timer.InPause && smartCell != null)
		{
			RaycastHit hit;
			//raycast a partir de la position du click
			//le rayon cherche un TAG et execut une action en consequence
			if(Physics.Raycast(Camera.main.ScreenPointToRay(touchPosition), out hit))
			{
				
				Vector3 worldPositionHit;
				
				//depot cellule sur ground si il reste des cellules
				if(hit.collider.tag == "Ground")
				{
					_audioSource.clip = Depot;
					// The drop sound plays only while a cell is left to place.
					if(actifSmartCellCounter != nbreSmartCell)
					{
						_audioSource.Play();
					}
					//create a new position for the new smart cell
					//positionage de la cellule selon la position du click
					worldPositionHit = new Vector3( hit.point.x, hit.point.y + 0.5f, hit.point.z);
					
					//add a cell on the map act
					if(actifSmartCellCounter < nbreSmartCell)
					{
						// The new cell sits 0.5 above the hit point and counts against
						// nbreSmartCell.
						Instantiate( smartCell, worldPositionHit ,Quaternion.identity);
						actifSmartCellCounter++;
					}
					
				}
				
				//remove smart cell on the ground when clicked
				if(hit.collider.tag == "SmartCell")
				{
					_audioSource.clip = Retire;
					_audioSource.Play();
					
					// A removed cell is moved 5000 units down instead of being destroyed. It keeps
					// its tag, so the tag searches in Update still find it.
					hit.collider.gameObject.transform.Translate(Vector3.down * 5000);
					actifSmartCellCounter--;
				}
				
				
				
				if(hit.collider.tag == "Boss")
				{
					// Tapping the boss adds whatever time it gives to the timer.
					float timeForDeadline = hit.collider.gameObject.GetComponent<scr_BossNPCBehavior>().GiveAddTime();
					
					timer.AddTime(timeForDeadline);
				}
				
			}
		}
	}	
	
	//Method to create the positions used to show white boolean
	private List<Rect> GetCellsPositionOnGui()
	{
		List<Rect> zeRects = new List<Rect>();
		//Initialize the values used to calculate how to pack them up
		nbr_PNJ = persNonJoueurs.Count; 			//Variable qui nous importe pour connaitre les positions
		// With the line size equal to the NPC count and nbr_Lignes set to 1, all NPCs go in a
		// single row.
		nbr_Cases_MaxOnALine = nbr_PNJ; //Troncature du decoupage de la largeur de l'zone
		nbr_Lignes = 0; //Already init when created
		
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		
		groupWidth = screenWidth * 0.8f ;
		groupHeight = screenHeight * 0.10f;
		//Decoupage en parti fixe :
		// 1 - On cherche le bon nombre de CASE PAR LIGNE PAR DEFAUT
		
		//Division uniquement sur la largeur
		
		// 2 - on calcul le nombre de ligne grace au decoupage par defaut precedent
		nbr_Lignes = 1;
		
		//Here we calculate the position of the begin of the GUI
		groupX = screenWidth * 0.10f ;
		// The bar takes the bottom tenth of the screen. At 1080 high, groupHeight is 108 and
		// groupY is 864 + 108 = 972.
		groupY = (screenHeight * 0.80f) + groupHeight;
		// 3 - On calcul alors la taille que devra prendre chaques element de l'zone pour se positioner ET les positions
		PNjObjectWidth = (groupWidth - ((nbr_PNJ + 1) * NPCInBarWidthMargin )) / nbr_PNJ;
		PNjObjectHeight = groupHeight - NPCInBarHeightMargin*2;
		
		// Pictures are made square using the smaller side. When the width shrinks, diff shifts the
		// group right by half the space freed. With a height of 88: 8*(180.75 - 88)/2 = 371. diff
		// is only reassigned in that case.
		if(PNjObjectHeight > PNjObjectWidth )
		{
			PNjObjectHeight = PNjObjectWidth;
		}
		else if (PNjObjectHeight < PNjObjectWidth)
		{
			//Find the valueof the adaptation of the squares
			diff = nbr_PNJ * (PNjObjectWidth - PNjObjectHeight) / 2;
			//e go back to the PNJObjectWidth
			PNjObjectWidth = PNjObjectHeight;
		}
		
		float tmpX = NPCInBarWidthMargin;
		float tmpY = NPCInBarHeightMargin;
		float nb_pnj_dynamique = nbr_PNJ;
		
		//tant que il y a une liste pour la gestion des cases
		for(int nb_ligne = 0; nb_ligne < nbr_Lignes; nb_ligne++)
		{
			//Calcul de nb_case courante sur la ligne a l'aide de nbr_total_nb_case_restante && nb_case_maxigne
			
			float nb_cases;
			
			tmpX = NPCInBarWidthMargin;

			if(nb_pnj_dynamique >= nbr_Cases_MaxOnALine)
			{
				nb_cases = nbr_Cases_MaxOnALine;
			}
			else
			{
				nb_cases = nb_pnj_dynamique;
			}
			
			if(!nb_pnj_dynamique.Equals(0f))
			{
				// on place les X cases (nb_case) sur la ligne courante (nb_ligne)
				for(int nb_case = 0; nb_case < nb_cases; nb_case++)
				{
					if(nb_ligne.Equals(0))
					{
						//premiere ligne
						if(nb_case.Equals(0))
						{
							zeRects.Add(new Rect(tmpX,tmpY,PNjObjectWidth,PNjObjectHeight));
						}
						else
						{
							//on ajoute la case suivante avec une marge sur X de +OBJETL et +Y identique
							tmpX += NPCInBarWidthMargin + PNjObjectWidth; //(ce qui daprès le code est donc un NBR_CASE_ACT * 2 * OBJseul);
							zeRects.Add(new Rect(tmpX,tmpY,PNjObjectWidth,PNjObjectHeight));
						}
					} 
					else{
						//premeire case de la ligne
						if(nb_case.Equals(0))
						{
							//premiere case de toutes les lignes suivantes
							zeRects.Add(new Rect(tmpX,tmpY,PNjObjectWidth,PNjObjectHeight));
						}
						else
						{
							tmpX += NPCInBarWidthMargin + PNjObjectWidth;
							zeRects.Add(new Rect(tmpX,tmpY,PNjObjectWidth,PNjObjectHeight));
						}
					}
				}
			}
			// rmq ; if nb_pnj_dynamique is equal 0f;, no value have been calculated
			
			//preparation du nb_pnj_dynamique pour la ligne suivante
			if(nb_pnj_dynamique >= nbr_Cases_MaxOnALine)
			{
				nb_pnj_dynamique -= nbr_Cases_MaxOnALine;
			}
			else
			{
				//on a pas reussi a trouver une valeur a attribuer a nb_case
				nb_pnj_dynamique = 0;
			}
			
			tmpY += NPCInBarHeightMargin + PNjObjectHeight;	
		}
		
		
		
		//execute in the end of the method
		int index = 0;
		// Bar positions follow list order. zeRects has one rect per NPC, so every index is in
		// range.
		foreach(scr_NPCBehavior nbp in persNonJoueurs)
		{
			nbp.IndexInTheBar = index;
			nbp.PosInTheBar = zeRects[index];
			index++;
		}
		
		return zeRects;
	}
	
	//smart cell controller
	public void ControlSmart()
	{
		// Once every cell is placed, and the camera is neither following nor looking for a last
		// NPC, a random id from IDs picks the NPC the camera goes to. Random.Range excludes its
		// upper bound.
		if(!StopTheGame)
		{
			if(actifSmartCellCounter.Equals(nbreSmartCell))
			{
				//if there s 6smartcell left on the cam
				if(Camera.main.GetComponent<scr_CamMove>().followCounter < 1 && Camera.main.GetComponent<scr_CamMove>().canLookForLastPnj == false)
				{
					//if IDs is not void
					if(IDs.Count != 0)
					{
						//rng selection
						//se positionner dans rng
						if(IDs.Count > 1)
						{
							rng = Random.Range(0,IDs.Count);
						}
						else if(IDs.Count.Equals(1))
						{
							rng = 0;
						}
					}
					
					//balance aleatoirement et de maniere cyclique les pnj qui parleront
					
					//positionner la camera sur ce target a l'aide de rng
					if(rng < IDs.Count)
					{
						// If IDs is empty, rng cannot be below the count, so no NPC is chosen.
						foreach(scr_NPCBehavior npc in persNonJoueurs)
						{
							if(npc.Id.Equals(IDs[rng]))
							{
								Camera.main.GetComponent<scr_CamMove>().LastPnj = npc;
								break;
							}
						}
					}
				}			
			}else
			{
				// While cells remain to place, the camera's follow count is reset.
				Camera.main.GetComponent<scr_CamMove>().followCounter = 0;
			}
		}
	}
	
	public int ActifSmartCellCounter
	{
		get
			
		{
			return actifSmartCellCounter;
		}
	}
	
	
	//Prototype for state control if the number of NPC in the grid change then we have to find an other method in ordre to control the gui
	public bool AreAllNPCOnnected()
	{
		// An empty NPC list counts as all connected.
		bool allConnected = true;
		
		foreach(scr_NPCBehavior pnj in persNonJoueurs)
		{
			if(!pnj.IsConnected)
			{
				allConnected = false;
				break;
			}
		}
		
		return allConnected;
	}
	
	public System.Collections.Generic.List<int> IDs { get; private set; }

	public GameObject PreUiGeekDrawedOnTheScreen {
		get {
			return preUiGeekDrawedOnTheScreen;
		}
		set {
			preUiGeekDrawedOnTheScreen = value;
		}
	}

	public bool tutorialScene01;

	public bool tutorialScene02;

	private GameObject gtuto1;
	
	private GameObject gtuto2;
}
