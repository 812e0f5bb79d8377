/*
 * Runs one puzzle session on the selected cube model: it scrambles or restores the pieces, turns a
 * slice when a drag crosses two pieces on one layer, times the solve, saves progress to
 * PlayerPrefs and detects a solved state. A turn flows through Update: CheckLayer and CheckTarget
 * raycast the press, CheckRotation writes an axis and sign into xyzRotation, FindTargets parents
 * the slice under group, RotateGroup animates it over frames, then CleanGroup re-parents and
 * rounds the pieces before SaveGame and CheckRotations run. LoadCube must run before any of these,
 * since it fills cubes, layers, corners, group and targets for the mode in cube.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControl : MonoBehaviour {
	
	public AudioClip moveClip, winClip, clickClip;
	public GameObject gameMenu;
	public Text timerText;
	public GameObject winPanel;
	public Text finalTimeText, bestTimeText, winTitleText;
	public Transform rcRotation;
	public Transform[] rubikCubes;
	/// <summary>
	/// Orientation that NewGame gives the model before scrambling.
	/// </summary>
	public Vector3 rubCubeRotation;

	/// <summary>
	/// Filled by LoadCube from the children of the selected model: cubes holds every piece, corners
	/// the two pieces tagged "esquina", and checkRotations the pieces whose orientations
	/// CheckRotations compares.
	/// </summary>
	private Transform[] cubes, corners, checkRotations;
	private GameObject[] layers;
	private Transform layerA, layerB;
	/// <summary>
	/// One slice of pieces, collected by FindTargets; targetA always takes the last slot.
	/// </summary>
	private Transform[] targets;
	private Transform targetA, targetB, group;

	public float velGroupRotate = 300, velCubeRotate = 150;
	/// <summary>
	/// Largest step in degrees that RotateGroup applies per frame, because Vector3.Lerp clamps its
	/// factor to 1; NewGame raises it to 90 while scrambling and sets it back to 5.
	/// </summary>
	private float numRotate = 5;
	/// <summary>
	/// Axis selector for the current turn: each turn sets one entry to 1 or -1 for x, y or z, and
	/// the sign gives the direction; CleanGroup resets it to zeros.
	/// </summary>
	private int[] xyzRotation = new int[3];
	private int[] dirRotation = new int[2] { 1, -1 };

	public MenuControl menuControl;
	public AdMobControl adMobControl;
	private AudioSource myAudioSource;
	/// <summary>
	/// Mode index read from the "modo" preference; it selects the model in rubikCubes and suffixes
	/// every save key, so each mode keeps its own save, timer and best time.
	/// </summary>
	private int cube;

	public bool gameStarted, gameEnded;
	/// <summary>
	/// Seconds elapsed in the current solve, counted in Update.
	/// </summary>
	private int time;
	private float nextTime;

	/// <summary>
	/// initOk is false only while NewGame scrambles, which keeps Update from reading input or
	/// ticking the timer mid-scramble; canRotate is true while a slice is animating.
	/// </summary>
	private bool canRotate, initOk = true;

	void Start(){
		myAudioSource = GetComponent<AudioSource>();
		InitScene();
	}
	
	void Update () {

		if (gameStarted && initOk) {
			//TIMER
			if (Time.time > nextTime) {
				// nextTime moves one second past the current time, so time counts whole seconds;
				// after StartGame sets nextTime to the current time, the first tick comes on the
				// next frame.
				nextTime = Time.time + 1;
				time++;
				timerText.text = ""+GenericFunctions.GetTime(time);
			}

			//ESCAPE
			if(Input.GetButtonDown("exit")){
				// The save runs before LoadMenu clears gameStarted, so leaving mid-solve keeps the
				// position and the time.
				SaveGame();
				LoadMenu();	
				menuControl.LoadMenu();
			}

			//Touch Camera
			if (Input.touchCount == 2) {
				// Two fingers turn the whole model using the first finger's motion, and the slice
				// branch below is skipped while two touches are down.
				RotateRubiksCube ( Input.GetTouch ( 0 ).deltaPosition );
			}

			//Mouse Middle Button Rotation
			if ( Input.GetMouseButton ( 2 ) ) {
				RotateRubiksCube ( new Vector2 ( Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y") ) );
			}

			//GAME CONTROLS
			if (!canRotate && Input.touchCount != 2) {
				if ( Input.GetMouseButtonDown ( 0 ) ){
					// CheckLayer runs first because a hit deactivates the layer objects, letting
					// CheckTarget's ray reach the piece behind them.
					layerA = CheckLayer ( Input.mousePosition );
					targetA = CheckTarget ( Input.mousePosition );
				}
				else if ( Input.GetMouseButton ( 0 ) && layerA != null && targetA != null ) {
					// The drag becomes a turn once the pointer is over a different piece; the
					// layers are reactivated so CheckLayer can confirm the pointer is still on the
					// same layer, and CheckRotation must find a shared axis before FindTargets
					// gathers the slice.
					targetB = CheckTarget ( Input.mousePosition );
					if( targetB != null && targetA != targetB ){	
						ActivateLayers();
						layerB = CheckLayer ( Input.mousePosition );
						if( layerA == layerB && CheckRotation() ){
							FindTargets();
							canRotate = true;
						}
					}
				}
				else if ( Input.GetMouseButtonUp ( 0 ) ) {
					// Releasing without a turn brings back the layer objects that CheckLayer hid.
					ActivateLayers();
				}
			}
			else if ( canRotate ){
				// RotateGroup clears canRotate when the slice reaches its quarter turn; the slice
				// is then unparented and snapped, the layers restored, the position saved and the
				// solved check run, in that order so the check reads snapped angles.
				RotateGroup();
				if(!canRotate) {				
					CleanGroup();
					ActivateLayers();
					SaveGame();
					CheckRotations();
				}
			}
		}
		else if(gameEnded){
			// After a win, EndGame has already cleared the save flag, so leaving only returns to
			// the menu.
			if(Input.GetButtonDown("exit")){
				LoadMenu();
				menuControl.LoadMenu();
			}
		}
		
	}

	void ClickButton(){
		myAudioSource.PlayOneShot(clickClip);
	}

	public void InitScene(){
		initOk = true;
		LoadMenu();
		LoadCube ();	
	}

	public void StartGame(){

		adMobControl.HideBanner(); //Espero que tarde los suficiente como para ocultarlo antes que acabes el cubo

		// Resumes this mode's saved time; a mode with no saved time reads 0 from PlayerPrefs.
		nextTime = Time.time;
		time = PlayerPrefs.GetInt ("time" + cube);
		timerText.text = "" + GenericFunctions.GetTime( time );

		gameStarted = true;
		gameEnded = false;
		gameMenu.SetActive (true);
		winPanel.SetActive (false);
	}

	public void NewGame(){
		time = 0;
		timerText.text = "0";
		// With initOk false, Update ignores input and the timer while the scramble moves pieces.
		initOk = false;

		rubikCubes[cube].localRotation = Quaternion.Euler (rubCubeRotation);


		// Seeding from the clock's ticks gives a different scramble each game.
		UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

		numRotate = 90;
		// One random quarter turn per iteration, cubes.Length/2 times: a random piece is the
		// pivot, one random axis gets a random sign, and the slice is set straight to ±90 degrees
		// instead of animated, then CleanGroup bakes and rounds it; with 8 pieces that is 4 turns.
		for (int count = 0; count < cubes.Length/2; count++) {
			int rndmValue = UnityEngine.Random.Range(0, cubes.Length);

			targetA = cubes[rndmValue];
			rndmValue = UnityEngine.Random.Range(0, 3);
			if(rndmValue == 0){
				xyzRotation[0] = 1*dirRotation[UnityEngine.Random.Range(0, 2)];
			}
			else if(rndmValue == 1){
				xyzRotation[1] = 1*dirRotation[UnityEngine.Random.Range(0, 2)];
			}
			else{
				xyzRotation[2] = 1*dirRotation[UnityEngine.Random.Range(0, 2)];
			}
			FindTargets();
			group.localRotation = Quaternion.Euler (new Vector3
			                                        (
				xyzRotation[0]*90,
				xyzRotation[1]*90,
				xyzRotation[2]*90)
			                                        );
			CleanGroup();
			xyzRotation = new int[3];
		}
		numRotate = 5;

		// Saving at once raises the save flag, so the menu offers to continue this scramble even
		// if the player leaves right away.
		SaveGame ();
		canRotate = false;
		initOk = true;
		StartGame ();
	}

	/// <summary>
	/// Stores the model's orientation and each piece's own state through CuboClass.SaveGame under
	/// keys suffixed with the mode index, then raises the save flag that LoadCube and the menu
	/// check.
	/// </summary>
	void SaveGame(){
		PlayerPrefs.SetFloat ("rotx"+cube, rubikCubes[cube].localRotation.eulerAngles.x);
		PlayerPrefs.SetFloat ("roty"+cube, rubikCubes[cube].localRotation.eulerAngles.y);
		PlayerPrefs.SetFloat ("rotz"+cube, rubikCubes[cube].localRotation.eulerAngles.z);
		for (int count = 0; count < cubes.Length; count++) {
			CuboClass cubeChild = cubes[count].gameObject.GetComponent<CuboClass>();
			cubeChild.SaveGame();
		}

		PlayerPrefs.SetInt ("saved"+cube, 1);
		// One second less than the count is stored because resuming through StartGame makes Update
		// add a second on the next frame; saving at 40 resumes at 39 and shows 40 one frame later.
		PlayerPrefs.SetInt ("time"+cube, time - 1);
	}
	
	void LoadMenu(){
		gameStarted = false;
		gameEnded = false;
		gameMenu.SetActive (false);
		winPanel.SetActive (false);
	}

	public void ExitGame(){
		ClickButton();

		// A finished game is not saved, so the flag EndGame cleared stays cleared.
		if(!gameEnded){
			SaveGame();
		}
		LoadMenu();
		menuControl.LoadMenu();
	}

	void EndGame(){
		myAudioSource.PlayOneShot(winClip);
		gameStarted = false;
		gameEnded = true;
		// Clearing the flag hides the menu's continue button and keeps LoadCube from restoring the
		// solved position.
		PlayerPrefs.SetInt ("saved"+cube, 0);

		adMobControl.ShowIntersticial();
	}
	
	public void ShowEndGamePanel(){
		winTitleText.text = rubikCubes[cube].tag;
		finalTimeText.text = ""+GenericFunctions.GetTime(time);
		int bestTime = PlayerPrefs.GetInt("bestTime"+cube);
		// A stored best of 0 means none yet, since PlayerPrefs returns 0 for a missing key; a
		// stored 120 with a time of 95 records 95.
		if(bestTime == 0 || time < bestTime){
			PlayerPrefs.SetInt("bestTime"+cube, time);
			bestTime = time;
		}
		bestTimeText.text = ""+GenericFunctions.GetTime(bestTime);
		gameMenu.SetActive (false);
		winPanel.SetActive (true);
	}

	public void LoadCube(){
		// The mode is read from preferences, so a caller such as MenuControl.ChangeCube must store
		// "modo" before calling this.
		cube = PlayerPrefs.GetInt ("modo");

		int cCounter = 0, lCounter = 0, cornerCounter = 0, checkCounter = 0;
		// Every child except the three "cara" layers and the one "grupo" pivot is a piece, hence
		// the 4 subtracted; the checkRotations sizes must equal the number of tracked pieces in
		// each model.
		cubes = new Transform[rubikCubes [cube].childCount-4];
		if (cube == 0) {
			checkRotations = new Transform[8];
		} else if (cube == 1) {
			checkRotations = new Transform[20];
		} else {
			checkRotations = new Transform[32];
		}

		layers = new GameObject[3];
		corners = new Transform[2];
		// Sorts children by tag: "cubo" and "esquina" children are pieces, "cara" objects are the
		// layers hit by CheckLayer's raycast, and "grupo" is the pivot that slices are parented to
		// while turning.
		foreach (Transform child in rubikCubes[cube]) {
			if(child.tag == "cubo"){
				cubes[cCounter] = child;
				cCounter++;
				
				//Se guardan para ver cuánto giran
				if(child.name == "lado" || child.name == "esquina"){
					checkRotations[checkCounter] = child;
					checkCounter++;
				}
			}
			else if(child.tag == "esquina"){
				cubes[cCounter] = child; 
				cCounter++;

				//Solo son dos
				corners[cornerCounter] = child;
				cornerCounter++;

				//Se guardan para ver cuánto giran
				checkRotations[checkCounter] = child;
				checkCounter++;
			}
			else if(child.tag == "cara"){
				layers[lCounter] = child.gameObject;
				lCounter++;
			}
			else if(child.tag == "grupo"){
				group = child;
			}
		}
		
		// A slice holds the piece count divided by 2, 3 or 4 by mode; a mode-0 model with 8 pieces
		// gives slices of 4.
		if (cube == 0) {
			targets = new Transform[cubes.Length / 2];
		} else if (cube == 1) {
			targets = new Transform[cubes.Length / 3];
		} else {
			targets = new Transform[cubes.Length / 4];
		}
		// The saved position is restored only when this mode's save flag is 1.
		if (PlayerPrefs.GetInt ("saved" + cube) == 1) {
			LoadGame();
		}
	}

	/// <summary>
	/// Reverses SaveGame: restores the model's orientation from the three stored angles, then has
	/// each piece load its own state.
	/// </summary>
	void LoadGame(){
		rubikCubes[cube].localRotation = Quaternion.Euler (PlayerPrefs.GetFloat ("rotx"+cube), 
		                                                   PlayerPrefs.GetFloat ("roty"+cube), 
		                                                   PlayerPrefs.GetFloat ("rotz"+cube));
		
		for (int count = 0; count < cubes.Length; count++) {
			CuboClass cubeChild = cubes[count].gameObject.GetComponent<CuboClass>();
			cubeChild.LoadGame();
		}
	}

	void DesactivateLayers(){
		for (int lCounter = 0; lCounter < layers.Length; lCounter++) {
			layers[lCounter].SetActive (false);
		}
	}

	void ActivateLayers(){
		for (int lCounter = 0; lCounter < layers.Length; lCounter++) {
			layers[lCounter].SetActive (true);
		}
	}
	
	/// <summary>
	/// Returns the layer under the screen point within 100 units, whose tag contains "cara", and
	/// hides all layers on a hit; a null return stops the drag in Update.
	/// </summary>
	Transform CheckLayer(Vector2 posicion){
		Ray myRay = Camera.main.ScreenPointToRay(posicion);
		RaycastHit hit;
		
		if ( Physics.Raycast(myRay, out hit, 100) && hit.transform.tag.Contains("cara")){
			DesactivateLayers();
			return hit.transform;
		}
		return null;
	}

	/// <summary>
	/// Returns the piece under the point, or null when the first hit within 100 units is anything
	/// else, such as a layer still active.
	/// </summary>
	Transform CheckTarget(Vector2 posicion){
		Ray myRay = Camera.main.ScreenPointToRay(posicion);
		RaycastHit hit;
		if (Physics.Raycast(myRay, out hit, 100)) {
			if(hit.transform.tag == "cubo" || hit.transform.tag == "esquina") {
				return hit.transform;
			}
		}
		return null;
	}

	void CheckRotations(){
		//Hacemos un marcador del número de rotaciones totales redondeado para que de positivo todo lo que está bien
		int counter = 1;
		// Every tracked piece must share the first piece's orientation after each Euler angle is
		// rounded to whole degrees; counter starts at 1 because the first piece matches itself.
		Vector3 standartAngle = checkRotations[0].localRotation.eulerAngles;

		for (int number = 1; number < checkRotations.Length; number++) {
			if(Mathf.Round(checkRotations[number].localRotation.eulerAngles.x) == Mathf.Round(standartAngle.x)){
				if(Mathf.Round(checkRotations[number].localRotation.eulerAngles.y) == Mathf.Round(standartAngle.y)){
					if(Mathf.Round(checkRotations[number].localRotation.eulerAngles.z) == Mathf.Round(standartAngle.z)){
						counter++;
					}
				}
			}
		}
		// For mode 0, equal orientations are enough to win; the other modes must also pass
		// CheckColors.
		if(counter == checkRotations.Length){
			if(cube == 0 || CheckColors())
				EndGame();
		}
	}

	/// <summary>
	/// Decides the turn from the two pieces under the drag: their local positions must match
	/// exactly on two axes, so the drag runs along the third, and xyzRotation gets the axis and
	/// sign; it returns false when no two axes match. Exact comparison holds because CleanGroup
	/// rounds positions to whole numbers.
	/// </summary>
	bool CheckRotation(){

		//PRIMERO COMPARAMOS CUÁL EJE DE COORDS ES IGUAL Y HACIA QUÉ LADO
		if (targetA.localPosition.x == targetB.localPosition.x) {
			if (targetA.localPosition.y == targetB.localPosition.y) {
				//EL EJE Z ES EL IGUAL, GIRAMOS ALREDEDOR DE ÉL O DE X, DEPENDIENDO DEL PLANO DE GIRO
				if(Mathf.Round(layerA.localRotation.y) == 0){
					xyzRotation[1] = 1;
					//SEGUNDO COMPROBAMOS HACIA QUÉ LADO TIENE QUE GIRAR
					if((targetA.localPosition.z > targetB.localPosition.z && targetA.localPosition.x < 0) ||
					   (targetA.localPosition.z < targetB.localPosition.z && targetA.localPosition.x > 0)){
						// For example, with the start piece at x < 0, dragging toward smaller z
						// gives -1 and dragging toward larger z keeps +1.
						xyzRotation[1] = -1;
					}
				}else{
					xyzRotation[0] = 1;
					if((targetA.localPosition.z < targetB.localPosition.z && targetA.localPosition.y < 0) ||
					   (targetA.localPosition.z > targetB.localPosition.z && targetA.localPosition.y > 0)){
						xyzRotation[0] = -1;
					}
				}
				return true;
			}
		}
		// The pieces share x and z, so the drag runs along y; the layer's quaternion z component
		// picks a turn about z or about x.
		if (targetA.localPosition.x == targetB.localPosition.x) {
			if (targetA.localPosition.z == targetB.localPosition.z) {
				//EL EJE Y ES EL IGUAL, GIRAMOS ALREDEDOR DE ÉL O DE X, DEPENDIENDO DEL PLANO DE GIRO
				if(Mathf.Round(layerA.localRotation.z) == 0){
					xyzRotation[2] = 1;
					//SEGUNDO COMPROBAMOS HACIA QUÉ LADO TIENE QUE GIRAR
					if((targetA.localPosition.y < targetB.localPosition.y && targetA.localPosition.x < 0) ||
					   (targetA.localPosition.y > targetB.localPosition.y && targetA.localPosition.x > 0)){
						xyzRotation[2] = -1;
					}
				}else{
					xyzRotation[0] = 1;
					if((targetA.localPosition.y > targetB.localPosition.y && targetA.localPosition.z < 0) ||
					   (targetA.localPosition.y < targetB.localPosition.y && targetA.localPosition.z > 0)){
						xyzRotation[0] = -1;
					}
				}
				return true;
			}
		}
		// The pieces share y and z, so the drag runs along x; the layer's quaternion z component
		// picks a turn about z or about y.
		if (targetA.localPosition.y == targetB.localPosition.y) {
			if (targetA.localPosition.z == targetB.localPosition.z) {
				//EL EJE X ES EL IGUAL, GIRAMOS ALREDEDOR DE ÉL O DE Y, DEPENDIENDO DEL PLANO DE GIRO
				if(Mathf.Round(layerA.localRotation.z) == 0){
					xyzRotation[2] = 1;
					//SEGUNDO COMPROBAMOS HACIA QUÉ LADO TIENE QUE GIRAR
					if((targetA.localPosition.x > targetB.localPosition.x && targetA.localPosition.y < 0) ||
					   (targetA.localPosition.x < targetB.localPosition.x && targetA.localPosition.y > 0)){
						xyzRotation[2] = -1;
					}
				}else{
					xyzRotation[1] = 1;
					if((targetA.localPosition.x < targetB.localPosition.x && targetA.localPosition.z < 0) ||
					   (targetA.localPosition.x > targetB.localPosition.x && targetA.localPosition.z > 0)){
						xyzRotation[1] = -1;
					}
				}
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// For each of the two corners and each axis, gathers the slice through the corner with
	/// FindTargets and looks for one of the corner's first three colors that every slice piece
	/// carries; cubeColors[j] counts matches of color j over all colors of all slice pieces and
	/// must reach targets.Length, e.g. 4 for a 4-piece slice. checkedColors lets a color satisfy
	/// only one axis, and an axis with no match returns false.
	/// </summary>
	bool CheckColors(){
		for (int i = 0; i < corners.Length; i++) {
			CuboClass cornerActive = corners[i].gameObject.GetComponent<CuboClass>();
			
			int[] checkedColors = new int[3];
			int[] combined = new int[3];
			for (int axis = 0; axis < combined.Length; axis++) {
				xyzRotation[axis] = 1;
				targetA = corners[i];
				FindTargets ();
				canRotate = false;
				int[] cubeColors = new int[3];
				for (int j = 0; j < checkedColors.Length; j++) {
					if(checkedColors[j] == 0){
						for (int k = 0; k < targets.Length; k++) {
							CuboClass piece = targets[k].gameObject.GetComponent<CuboClass>();
							for (int h = 0; h < piece.colors.Length; h++) {
								if(cornerActive.colors[j] == piece.colors[h]){
									cubeColors[j]++;
								}
							}
						}
						if(cubeColors[j] == targets.Length){
							checkedColors[j] = 1;
							combined[axis] = 1;
							break;
						}
					}
				}
				// CleanGroup returns the slice to the model and resets xyzRotation, so the next
				// axis starts with only its own entry set.
				CleanGroup();
				
				// The slice is already back in the model when this returns.
				if(combined[axis] == 0){
					return false;
				}
			}
		}
		return true;
	}
	
	
	/// <summary>
	/// Parents to group every piece whose rounded coordinate on the active axis equals targetA's
	/// and lists it in targets, then adds targetA in the last slot; the scan stops once
	/// targets.Length-1 other pieces are found. xyzRotation must have an axis set and targetA must
	/// be assigned.
	/// </summary>
	void FindTargets(){
		int counter = 0;
		//SELECCIONAMOS LOS COMPONENTES QUE TIENEN QUE IR CON EL PIVOT
		for(int number = 0; number < cubes.Length; number++){
			if(targetA != cubes[number]){
				if((xyzRotation[0] != 0 && Mathf.Round(cubes[number].localPosition.x) == Mathf.Round(targetA.localPosition.x)) ||
					(xyzRotation[1] != 0 && Mathf.Round(cubes[number].localPosition.y) == Mathf.Round(targetA.localPosition.y)) ||
					(xyzRotation[2] != 0 && Mathf.Round(cubes[number].localPosition.z) == Mathf.Round(targetA.localPosition.z))){
					cubes[number].SetParent(group);
					targets[counter] = cubes[number];
					counter++;
				}
			}
			if(counter == targets.Length-1){
				break;
			}
		}
		//el -1 porque cogemos el target1 como cubo en sí y no el parent
		targetA.SetParent (group);
		targets[counter] = targetA;
	}

	void CleanGroup(){
		//DESEMPAQUETAMOS Y  REDONDEAMOS LOS COMPONENTES DEL GRUPO A SUS VALORES ENTEROS
		for(int number = 0; number < targets.Length; number++){
			// Rounding removes the float drift RotateGroup leaves, which CheckRotation's exact
			// position test and CheckRotations' angle test rely on; the group reset below also
			// matters, since RotateGroup's 85 and 275 stops measure from zero.
			targets[number].SetParent(rubikCubes[cube]);
			targets[number].localPosition = new Vector3 (Mathf.Round(targets[number].localPosition.x),
			                                             Mathf.Round(targets[number].localPosition.y),
			                                             Mathf.Round(targets[number].localPosition.z));
			targets[number].localRotation = Quaternion.Euler (Mathf.Round(targets[number].localRotation.eulerAngles.x),
			                                             Mathf.Round(targets[number].localRotation.eulerAngles.y),
			                                             Mathf.Round(targets[number].localRotation.eulerAngles.z));
		}

		//YA QUE LOS COGEMOS A PROPÓSITO REINICIAMOS LA ROTACIÓN A 0 DEL GRUPO AL FINAL
		group.localRotation = Quaternion.Euler (0, 0, 0);
		
		// With the drag state cleared, a new press must start a new drag.
		targetA = null;
		targetB = null;
		layerA = null;
		layerB = null;
		//LIMPIAMOS LAS VARIABLES PARA EL SIGUIENTE CHEQUEO
		xyzRotation = new int[3];
	}

	/// <summary>
	/// Advances the slice by xyzRotation times numRotate degrees, scaled by velGroupRotate times
	/// the frame time and capped by Lerp at numRotate; at 60 frames per second 300 × 0.0167 ≈ 5
	/// clamps to 1, a full 5-degree step. A positive turn stops once its angle reaches 85 and snaps
	/// to 90; a negative turn wraps to 355 on its first step and stops at 275 or below, snapping to
	/// 270, the same as -90. Either way it plays the move sound and clears canRotate.
	/// </summary>
	void RotateGroup(){
		group.Rotate (Vector3.Lerp (Vector3.zero, 
		                            new Vector3(xyzRotation[0]*numRotate,
		                            xyzRotation[1]*numRotate, 
		                            xyzRotation[2]*numRotate), 
		                            velGroupRotate*Time.deltaTime));
		print (Mathf.Round(group.localRotation.eulerAngles.x)+", "+
		       Mathf.Round(group.localRotation.eulerAngles.y)+", "+
		       Mathf.Round(group.localRotation.eulerAngles.z));
		print ("XYZ " + xyzRotation [0] + " - " + xyzRotation [1] + " - " + xyzRotation [2]);
		if (xyzRotation [0] == 1 && group.localRotation.eulerAngles.x >= 85
			|| xyzRotation [1] == 1 && group.localRotation.eulerAngles.y >= 85
			|| xyzRotation [2] == 1 && group.localRotation.eulerAngles.z >= 85) {
			print ("YEAH");
			myAudioSource.PlayOneShot(moveClip);
			group.localRotation = Quaternion.Euler(new Vector3(xyzRotation[0]*90,
			                                                   xyzRotation[1]*90, 
			                                                   xyzRotation[2]*90));
			canRotate = false;
		}
		else if (xyzRotation [0] == -1 && group.localRotation.eulerAngles.x <= 275
				 || xyzRotation [1] == -1 && group.localRotation.eulerAngles.y <= 275
				 || xyzRotation [2] == -1 && group.localRotation.eulerAngles.z <= 275) {
			print ("YEAH");
			myAudioSource.PlayOneShot(moveClip);
			group.localRotation = Quaternion.Euler(new Vector3(xyzRotation[0]*-270,
			                                                   xyzRotation[1]*-270, 
			                                                   xyzRotation[2]*-270));
			canRotate = false;
		}
	}

	/// <summary>
	/// Turns the whole model by the pointer motion: vertical motion becomes an x rotation and
	/// horizontal motion a negative y rotation. The model is parented under rcRotation so the turn
	/// uses that pivot's axes instead of the model's own, then detached to the scene root, and the
	/// pivot is reset for the next call.
	/// </summary>
	void RotateRubiksCube ( Vector2 delta ) {
		//CalculamosEl Movimiento del dedo/mouse
		float x = delta.y * velCubeRotate * Time.deltaTime;
		float y = -delta.x * velCubeRotate * Time.deltaTime;
		Vector3 rotacion = new Vector3 ( x, y, 0 );
		rubikCubes[cube].SetParent(rcRotation);
		// Lerp clamps its factor to 1, so the vector is shortened only when the frame time times
		// velCubeRotate is below 1; at 60 frames per second 150 × 0.0167 = 2.5 keeps it at full
		// size.
		rotacion = Vector3.Lerp(Vector3.zero, rotacion, Time.deltaTime*velCubeRotate);
		rcRotation.Rotate ( rotacion );
		rubikCubes[cube].SetParent(null);
		rcRotation.localRotation = Quaternion.Euler(0, 0, 0);
	}
	

}
