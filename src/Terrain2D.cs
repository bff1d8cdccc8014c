/*
 * Builds an endless side-scrolling ground from a noise module as a row of equal chunks, each with
 * a body mesh, a top mesh and a collider, and moves chunks from one end of the row to the other as
 * the followed object (bisted) travels. Start or generate loads the module, then for each chunk
 * fills the shared sample buffer through updateData2, which turns it into TerrainCurve, and asks
 * the three builder objects to rebuild that chunk. The builders receive this component, so
 * TerrainCurve is refreshed before every RebuildMesh call. Update drags a trailing wall, hides
 * items left behind, and on rope levels cuts a gap every 1000 units and bridges it with a rope
 * prefab.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Terrain2D : MonoBehaviour 
{
	public TextAsset terrain2dAsset;
	public bool randomizeSeeds;
	
	/// <summary>
	/// Sample buffer of modulecount heights for one chunk; it is overwritten for each chunk in
	/// turn, so it only describes the chunk rebuilt last.
	/// </summary>
	private float[] terrain2dData;
	
	public LayersModule terrain;
	
	private Terrain2DGenerator generator = new Terrain2DGenerator();
	
	public List<Vector2> TerrainCurve;
	
	public List<Texture2D> BodyTextures;
	public List<Texture2D> TopTextures;
	
	public Texture2D CurrentBodyTexture, CurrentTopTexture;
	
	public Layers[] layers;
	public Layers[] prelayer;
	
	/// <summary>
	/// Total width covered by the chunk row: the chunk count is lenght/updateX and a recycled chunk
	/// jumps by lenght, so the row stays gapless only when lenght is a multiple of updateX (200 and
	/// 5 give 40 chunks covering 0 to 200).
	/// </summary>
	public int lenght=200;
	/// <summary>
	/// Step in module coordinates between neighbouring samples; a chunk's world x times freq is the
	/// module position of its first sample.
	/// </summary>
	public int freq=1;
	public int seed=0;
	
	public float height = 50;
	/// <summary>
	/// Offset added to sample positions, read only by the two updateData overloads.
	/// </summary>
	public int haa=0;

	private int updatecount=0;
	public bool updatef=false;
	public bool updateb=false;
	
	public GameObject bisted;
	
	/// <summary>
	/// Chunk width in samples and also the distance bisted must travel before one chunk is
	/// recycled; it must be above zero because it divides lenght.
	/// </summary>
	public int updateX;
	
	public bool followAnObject;
	
	/// <summary>
	/// World x from which the next recycle distance is measured; it moves in steps of updateX.
	/// </summary>
	private float startX;
	
	public Rect TerrainBoundary = new Rect(0,-200,50,50);
	
	public float endpoint;
	
	public Vector2 previouspoint;
	public Vector2 afterpoint;

	
	
	public float FillTextureTileWidth = 1f;
	public float FillTextureTileHeight = 1f;
	public float FillTextureTileOffsetX = 0.0f;
	public float FillTextureTileOffsetY = 0.0f;
	
	public bool is3DCollider = false;
	


	public Terrain2DBoundary myBoundary;
	public Terrain2DBoundary Boundary {
		get {
			return myBoundary;
		}
	}
	
	public Terrain2DBodyMesh myBodyMesh;
	public Terrain2DBodyCollider myBodyColl;
	
	public Terrain2DTopMesh myTopMesh;
	public Terrain2DTopMesh CurveMesh {
		get {
			return myTopMesh;
		}
	}

	public GameObject[] BodyMeshGameObj;
	public GameObject[] BodyCollGameObj;
	public GameObject[] TopMeshGameObj;
	
	
	private int modulecount=5;
	private int lastupdated;
	private bool reGenerate = false;
	private bool firstforw;
	private bool firstbackw;
	
	public List<Terrain2DTopTexture> CurveTextures = new List<Terrain2DTopTexture>(10);

	public int distance=0;
	
	public bool PlasticEdges = true;

	private bool createRopes=false;
	/// <summary>
	/// Width of each rope gap and of the rope itself; a gap starts at every multiple of difWithRope
	/// from 1000 on.
	/// </summary>
	private float ropeWith=120f;
	private int difWithRope=1000;
	private int countRope=0;
	
	/// <summary>
	/// Greatest distance the wall may trail behind bisted.
	/// </summary>
	private float difWallAndCar=80f;
	private GameObject wall;
	
	private GameData data;
	
	public static PhysicsMaterial2D mat;
		
	/// <summary>
	/// Order matters here: materials are set on the BodyMesh and TopMesh children before
	/// spawnobjects copies them into new chunks, and the module is loaded before any sampling.
	/// </summary>
	public void Start() {
		modulecount = updateX;


		data=GameData.Get();
	    
		// createRopes ends true only when the current level number appears in MAP_WITH_ROPE.
		for(int i=0;i<GameSettings.MAP_WITH_ROPE.Length;i++)
		{
			if(GameSettings.MAP_WITH_ROPE[i]==data.currentLvl){
				createRopes=true;
				break;
			}
			createRopes=false;
		}


		
		Material materialBody = Resources.Load<Material> ("map/Ground" + data.currentLvl);
		Material materialTop = Resources.Load<Material>("map/Cap"+data.currentLvl);
		transform.FindChild("BodyMesh").GetComponent<MeshFilter>().mesh = new Mesh ();
		transform.FindChild("BodyMesh").GetComponent<MeshRenderer>().material = materialBody;
		transform.FindChild("TopMesh").GetComponent<MeshFilter>().mesh = new Mesh ();
		transform.FindChild("TopMesh").GetComponent<MeshRenderer>().material = materialTop;
		mat=(PhysicsMaterial2D) Resources.Load("matherial/map"+data.currentLvl);


		// A single missing slot in any array, or too few slots, forces every chunk to be destroyed
		// and respawned, so the three arrays stay aligned.
		for(int i=0;i<BodyMeshGameObj.Length;i++){
			if(BodyMeshGameObj[i]==null){
				reGenerate=true;
			}
		}
		for(int i=0;i<BodyCollGameObj.Length;i++){
			if(BodyCollGameObj[i]==null){
				reGenerate=true;
			}
		}
		for(int i=0;i<TopMeshGameObj.Length;i++){
			if(TopMeshGameObj[i]==null){
				reGenerate=true;
			}
		}
		// Too few slots covers a changed lenght or updateX as well, for example 20 saved chunks
		// when 200/5 asks for 40.
		if(reGenerate==true || BodyMeshGameObj.Length<lenght/modulecount){
			if(BodyMeshGameObj!=null){
				for(int i=0;i<BodyMeshGameObj.Length;i++){
					if(BodyMeshGameObj[i]!=null){
						DestroyImmediate(BodyMeshGameObj[i]);
					}
				}
				for(int i=0;i<BodyCollGameObj.Length;i++){
					if(BodyCollGameObj[i]!=null){
						DestroyImmediate(BodyCollGameObj[i]);
					}
				}
				for(int i=0;i<TopMeshGameObj.Length;i++){
					if(TopMeshGameObj[i]!=null){
						DestroyImmediate(TopMeshGameObj[i]);
					}
				}
			}
			spawnobjects();
		}

		wall= GameObject.Find("wall").gameObject;
		LoadModule();
		// Recycling is measured from where bisted starts, not from the chunk positions.
		startX = bisted.transform.position.x;
		initializeLayers();
		terrain2dData = new float[modulecount];
		// Only the buffer's length matters for the chunks, since updateData2 overwrites every
		// sample before each chunk is built.
		for(int i=0;i<modulecount;i++)
		{
			terrain2dData[i]=height*terrain.module.GetInstant(i*freq,0,0);
		}
		TerrainCurve=TerrainCurveData();
		
		myBoundary = new Terrain2DBoundary(this);
		myBodyMesh = new Terrain2DBodyMesh(this);
		myBodyColl = new Terrain2DBodyCollider(this);
		myTopMesh = new Terrain2DTopMesh(this);
		// Chunk i sits at x = i*modulecount, so with updateX 5 and freq 1 chunk 3 samples 15 to 19
		// and its endpoint at 20 equals chunk 4's first sample, which makes neighbours meet.
		for(int i=0;i<lenght/modulecount;i++)
		{
			updateData2(terrain2dData,i*modulecount*freq);
			myBodyMesh.RebuildMesh(BodyMeshGameObj[i].transform);
			myBodyColl.RebuildMesh(BodyCollGameObj[i].transform);
			myTopMesh.RebuildMesh(TopMeshGameObj[i].transform);
		}
	}
	
	/// <summary>
	/// Same build as Start, but it always destroys and respawns the chunks and leaves the
	/// materials, the wall and the rope flag as they are.
	/// </summary>
	public void generate() {
		if(BodyMeshGameObj!=null){
			for(int i=0;i<BodyMeshGameObj.Length;i++){
				if(BodyMeshGameObj[i]!=null){
					DestroyImmediate(BodyMeshGameObj[i]);
				}
			}
			for(int i=0;i<BodyCollGameObj.Length;i++){
				if(BodyCollGameObj[i]!=null){
					DestroyImmediate(BodyCollGameObj[i]);
				}
			}
			for(int i=0;i<TopMeshGameObj.Length;i++){
				if(TopMeshGameObj[i]!=null){
					DestroyImmediate(TopMeshGameObj[i]);
				}
			}
		}
		modulecount = updateX;

		
		spawnobjects();
		

		
		LoadModule();
		startX = bisted.transform.position.x;
		initializeLayers();
		terrain2dData = new float[modulecount];
		
		for(int i=0;i<modulecount;i++)
			terrain2dData[i]=height*terrain.module.GetInstant(i*freq,0,0);
		
		TerrainCurve=TerrainCurveData();
		
		myBoundary = new Terrain2DBoundary(this);
		myBodyMesh = new Terrain2DBodyMesh(this);
		myBodyColl = new Terrain2DBodyCollider(this);
		myTopMesh = new Terrain2DTopMesh(this);

		for(int i=0;i<lenght/modulecount;i++)
		{
			updateData2(terrain2dData,i*modulecount*freq);

			myBodyMesh.RebuildMesh(BodyMeshGameObj[i].transform);
			myBodyColl.RebuildMesh(BodyCollGameObj[i].transform);
			myTopMesh.RebuildMesh(TopMeshGameObj[i].transform);
		}
	}
	
	public void applyTextures() {
	}
	
	void Update()
	{
		// The wall only ever moves forward, keeping at most 80 units behind bisted.
		if(wall.transform.position.x + difWallAndCar<bisted.transform.position.x){
			wall.transform.position=(bisted.transform.position-new Vector3(difWallAndCar,0f,0f));
		}
		if(createRopes){
			// This reduces to x + 300 > (countRope+1)*1000. The first rope is placed once the car
			// passes x = 700 and the generated terrain reaches past 1121, the far anchor's first ray,
			// so it spans 1000 to 1120 ahead of the car.
			if(bisted.transform.position.x + ropeWith+300 > (countRope+1)*difWithRope+ropeWith && BodyCollGameObj[BodyCollGameObj.Length-1].transform.position.x+updateX > (countRope+1)*difWithRope+ropeWith+1){
				// Each rope is built at its gap start, (countRope+1)*1000, and the counter then
				// moves on, so every gap gets a single rope.
				createRope((countRope+1)*difWithRope);
				countRope++;
			}
		}
		
		// Furthest x reached so far, truncated to an int.
		if(bisted.transform.position.x>distance){
			distance=(int)bisted.transform.position.x;
		}
		if (followAnObject==true)
		{
			// At most one chunk is recycled per frame in each direction; if bisted covers more
			// than updateX in one frame, startX catches up over the following frames.
			if(bisted.transform.position.x-startX>=updateX)
			{
				if(firstbackw==false && firstforw==false) {
					firstforw=true;
					lastupdated=0;
				}
				
				startX+=updateX;
				
				updatef=true;
				updateModules();
				removeObjects();
			
			}
			
			if(startX-bisted.transform.position.x>=updateX)
			{
				if(firstbackw==false && firstforw==false) {
					firstbackw=true;
					lastupdated=BodyCollGameObj.Length-1;
				}
				
				startX-=updateX;
				
				updateb=true;
				updateModules();
			}
		}
	}
	
	//rimuove gli oggetti non raccolti e che sono rimasti indietro
	private void removeObjects(){
		GameObject[] listOfObject = GameObject.FindGameObjectsWithTag("Item");
		foreach(GameObject item in listOfObject)
		{
			if(item.transform.position.x+ropeWith < wall.transform.position.x){
				item.SetActive(false);
			}
		}
	}
	
	//crea una corda tra due punti del terreno
	private void createRope(float last){
		RaycastHit2D hit2 = Physics2D.Raycast(new Vector3(last-1,1000,0),new Vector3(0,-1,0),Mathf.Infinity);
		int k=0;
		while(hit2.transform==null){
			k++;
			hit2 = Physics2D.Raycast(new Vector3(last-1-k,1000,0),new Vector3(0,-1,0),Mathf.Infinity);
		}
		if(hit2.transform!=null){
			
			GameObject g=((GameObject) Instantiate(Resources.Load("RopeNew"), new Vector3(last-20, hit2.point.y, 0), new Quaternion()));
			GameObject a=g.transform.Find("Rope Anchor").gameObject;
			GameObject b=g.transform.Find("Rope Anchor2").gameObject;
			a.transform.position=(new Vector3(hit2.point.x, hit2.point.y, 0));
			RaycastHit2D hit = Physics2D.Raycast(new Vector3(last+1+ropeWith,1000,0),new Vector3(0,-1,0),Mathf.Infinity);
			int i=0;
			while(hit.transform==null){
				i++;
				hit = Physics2D.Raycast(new Vector3(last+1+i+ropeWith,1000,0),new Vector3(0,-1,0),Mathf.Infinity);
			}
			if(hit.transform!=null){
				b.transform.position=(new Vector3(hit.point.x, hit.point.y, 0));
			}
			g.GetComponent<RopeCreator>().createRopePieces((int)ropeWith);
		}else{
			Debug.Log ("rope dosn't create");
		}
		
	}
	
	//ritorna i dati di layers tutti insieme
	private float[] GetLayersData(int Lenght)
	{	
		float[] multiModularTerrain2 = new float[Lenght];
		for(int j=0;j<layers.Length;j++)
		{
			for(int i=0;i<layers[j].end;i++)
			{			
				multiModularTerrain2[i]=multiModularTerrain2[i]+(layers[j].layerData[i]);
			}
		}
		
		return multiModularTerrain2;
	}
	
	//ritorna il dato a una specifica posizione x di tutti i layers messi insieme
	private float GetLayersInstantData(int x)
	{
		float tempo=0;
		for(int j=0;j<layers.Length;j++)
		{
			tempo=tempo+layers[j].LayerInstant(x,layers[j].start);
		}
		return tempo;
	}
	
	//inizializza tutti i dati dei layers
	private void initializeLayers()
	{
		for(int i=0;i<layers.Length;i++)
		{
			layers[i]=new Layers(layers[i].start,layers[i].end,layers[i].height,layers[i].freq,layers[i].seed,layers[i].offset,layers[i].finite);
		}
	}
	
	//sposta i dati indietro di UpdateStepCount e ricalcola quelli nuovi
	private void updateData(float[] terraindata, int UpdateStepCount)
	{	
		for(int i=UpdateStepCount;i<terraindata.Length;i++)
			terraindata[i-UpdateStepCount]=terraindata[i];
		
	if(UpdateStepCount<=terraindata.Length)	
		for(int i=terraindata.Length-UpdateStepCount;i<terraindata.Length;i++)
			terraindata[i]=height*terrain.module.GetInstant(i*freq+haa,0,0);
		
	if(UpdateStepCount>terraindata.Length)	
		for(int i=0;i<terraindata.Length;i++)
			terraindata[i]=height*terrain.module.GetInstant(i*freq+haa,0,0);
	
		terrain2dData=terraindata;
		
		TerrainCurve = TerrainCurveData();
	}
	
	/// <summary>
	/// Resamples the whole buffer at i*freq+haa and rebuilds TerrainCurve.
	/// </summary>
	private void updateData(float[] terraindata)
	{
		for(int i=0;i<terraindata.Length;i++)
			terraindata[i]=height*terrain.module.GetInstant(i*freq+haa,0,0);
	
		terrain2dData=terraindata;
	
		TerrainCurve = TerrainCurveData();
	}
	
	/// <summary>
	/// Fills the buffer for the chunk whose first module position is pos, and also stores its
	/// neighbours. With 5 samples, freq 1 and pos 10, the buffer holds positions 10 to 14,
	/// previouspoint (x -1) uses 9, endpoint uses 15, and afterpoint (x 6) uses 16.
	/// </summary>
	private void updateData2(float[] terraindata, int pos)
	{
		for(int i=0;i<terraindata.Length;i++)
		{	
			if(i==0){
				previouspoint= new Vector2(i-1,height*terrain.module.GetInstant(i*freq+pos-1*freq,0,0));
			}
			
			terraindata[i]=height*terrain.module.GetInstant(i*freq+pos,0,0);
			if(i==terrain2dData.Length-1)
			{
			
				
				endpoint=height*terrain.module.GetInstant(i*freq+pos+1*freq,0,0);
				
				afterpoint=new Vector2(i+2,height*terrain.module.GetInstant(i*freq+pos+2*freq,0,0));
			}
		}
		
		terrain2dData=terraindata;
	
		TerrainCurve = TerrainCurveData();
	}
	
	/// <summary>
	/// Returns the chunk curve in local x: one point per sample at x 0 to n-1 plus a closing point
	/// at x n holding endpoint, so n samples give n+1 points. An empty buffer gives an empty list.
	/// </summary>
	public List<Vector2> TerrainCurveData() 
	{
		List<Vector2> newCurveData = new List<Vector2>(lenght);
		
		for(int i=0;i<terrain2dData.Length;i++) 
		{
			newCurveData.Add(new Vector2(i,terrain2dData[i]));
			if(i==terrain2dData.Length-1)
			newCurveData.Add(new Vector2(i+1,endpoint));
		}
		return newCurveData;
		
	}
	
	/// <summary>
	/// Shifts by updatesize and clears updatef; no chunk mesh is rebuilt here.
	/// </summary>
	public void UpdateTerrain(int updatesize)
	{
		updateData(terrain2dData,updatesize);
		
		updatef=false;
	}
	
	/// <summary>
	/// A forward step moves the leftmost chunk to the right end; a backward step moves the
	/// rightmost chunk to the front. Each moved chunk is resampled at its new x and rebuilt.
	/// </summary>
	private void updateModules()
	{
		if(updatef==true)
		{
			
			// On rope levels the leaving chunk may have been hidden as a gap chunk, so it is shown
			// again before being reused.
			if(createRopes){
				BodyMeshGameObj[0].SetActive(true);
				BodyCollGameObj[0].SetActive(true);
				TopMeshGameObj[0].SetActive(true);
			}
			GameObject first=BodyMeshGameObj[0];
			GameObject firstb=BodyCollGameObj[0];
			GameObject firstt=TopMeshGameObj[0];
			
			// Rotating all three arrays by one keeps index i naming the same chunk in each;
			// Array.Copy handles this overlapping shift within one array.
			Array.Copy(BodyMeshGameObj,1,BodyMeshGameObj,0,BodyMeshGameObj.Length-1);
			Array.Copy(BodyCollGameObj,1,BodyCollGameObj,0,BodyCollGameObj.Length-1);
			Array.Copy(TopMeshGameObj,1,TopMeshGameObj,0,TopMeshGameObj.Length-1);
			BodyMeshGameObj[BodyMeshGameObj.Length-1]=first;
			BodyCollGameObj[BodyMeshGameObj.Length-1]=firstb;
			TopMeshGameObj[BodyMeshGameObj.Length-1]=firstt;
			
			// Moving by lenght puts the chunk just past the current last one, for example from x 0
			// to 200 when 40 chunks of 5 cover 0 to 200.
			BodyMeshGameObj[BodyMeshGameObj.Length-1].transform.Translate(new Vector3(lenght,0,0));
			BodyCollGameObj[BodyMeshGameObj.Length-1].transform.Translate(new Vector3(lenght,0,0));
			TopMeshGameObj[BodyMeshGameObj.Length-1].transform.Translate(new Vector3(lenght,0,0));

			// The module position is the chunk's new world x times freq, truncated to an int.
			updateData2(terrain2dData, (int)(BodyMeshGameObj[BodyMeshGameObj.Length-1].transform.position.x*freq));
			
			myBodyMesh.RebuildMesh(BodyMeshGameObj[BodyMeshGameObj.Length-1].transform);
			myBodyColl.RebuildMesh(BodyCollGameObj[BodyMeshGameObj.Length-1].transform);
			myTopMesh.RebuildMesh(TopMeshGameObj[BodyMeshGameObj.Length-1].transform);
			
			if(createRopes){
				// A chunk whose x modulo 1000 is below 120 is a gap chunk: with width 5, the
				// chunks at 1000 to 1115 are hidden, leaving no ground from 1000 to 1120.
				if(TopMeshGameObj[BodyMeshGameObj.Length-1].transform.position.x%difWithRope<ropeWith){
					BodyMeshGameObj[BodyMeshGameObj.Length-1].SetActive(false);
					BodyCollGameObj[BodyMeshGameObj.Length-1].SetActive(false);
					TopMeshGameObj[BodyMeshGameObj.Length-1].SetActive(false);
				}
			}
			
			updatef=false;
		}
		
		if(updateb==true)
		{
			if(createRopes){
				BodyMeshGameObj[BodyMeshGameObj.Length-1].SetActive(true);
				BodyCollGameObj[BodyCollGameObj.Length-1].SetActive(true);
				TopMeshGameObj[TopMeshGameObj.Length-1].SetActive(true);
			}
			GameObject last=BodyMeshGameObj[BodyMeshGameObj.Length-1];
			GameObject lastb=BodyCollGameObj[BodyCollGameObj.Length-1];
			GameObject lastt=TopMeshGameObj[BodyCollGameObj.Length-1];
			Array.Copy(BodyMeshGameObj,0,BodyMeshGameObj,1,BodyMeshGameObj.Length-1);
			Array.Copy(BodyCollGameObj,0,BodyCollGameObj,1,BodyCollGameObj.Length-1);
			Array.Copy(TopMeshGameObj,0,TopMeshGameObj,1,TopMeshGameObj.Length-1);
			BodyMeshGameObj[0]=last;
			BodyCollGameObj[0]=lastb;
			TopMeshGameObj[0]=lastt;
			
			BodyMeshGameObj[0].transform.Translate(new Vector3(-lenght,0,0));
			BodyCollGameObj[0].transform.Translate(new Vector3(-lenght,0,0));
			TopMeshGameObj[0].transform.Translate(new Vector3(-lenght,0,0));
			
			updateData2(terrain2dData, (int)(BodyMeshGameObj[0].transform.position.x*freq));

			myBodyMesh.RebuildMesh(BodyMeshGameObj[0].transform);
			myBodyColl.RebuildMesh(BodyCollGameObj[0].transform);
			myTopMesh.RebuildMesh(TopMeshGameObj[0].transform);
			
			// A chunk brought back into a rope gap is hidden as on the forward path; the first
			// gap is at 1000, so the ground behind the start stays.
			if(createRopes && TopMeshGameObj[0].transform.position.x>=difWithRope && TopMeshGameObj[0].transform.position.x%difWithRope<ropeWith){
				BodyMeshGameObj[0].SetActive(false);
				BodyCollGameObj[0].SetActive(false);
				TopMeshGameObj[0].SetActive(false);
			}
			
			updateb=false;

		}
	}


	private void LoadModule()
	{
		terrain = LayersModule.LoadTextAsset(terrain2dAsset, this.randomizeSeeds, this.seed, 1);
		
		if (terrain == null) {
			return;
		}
	}
	
	//istanzia gli oggetti gameObject usati poi per creare mesh e mesh collider
	void spawnobjects () {
		BodyMeshGameObj = new GameObject[lenght/modulecount];
		BodyCollGameObj = new GameObject[lenght/modulecount];
		TopMeshGameObj = new GameObject[lenght/modulecount];
		for (int i = 0; i < BodyMeshGameObj.Length; i++) {
			if (BodyMeshGameObj[i] == null){
				BodyMeshGameObj[i] = new GameObject();
				BodyMeshGameObj[i].name = ("Mesh"+i);
				BodyMeshGameObj[i].transform.position = new Vector3(i*modulecount,0,0);
				BodyMeshGameObj[i].AddComponent<MeshFilter>().sharedMesh = new Mesh();
				BodyMeshGameObj[i].GetComponent<MeshFilter>().sharedMesh.name=("Mesh"+i);
				BodyMeshGameObj[i].AddComponent<MeshRenderer>();
				BodyMeshGameObj[i].GetComponent<MeshRenderer>().sharedMaterial = transform.FindChild("BodyMesh").gameObject.renderer.sharedMaterial;
				BodyMeshGameObj[i].transform.parent=transform.FindChild("BodyMesh");
				
				TopMeshGameObj[i] = new GameObject();
				TopMeshGameObj[i].name = ("Top"+i);
				TopMeshGameObj[i].transform.position = new Vector3(i*modulecount,0,0);
				TopMeshGameObj[i].AddComponent<MeshFilter>().sharedMesh = new Mesh();
				TopMeshGameObj[i].GetComponent<MeshFilter>().sharedMesh.name=("TopMesh"+i);
				TopMeshGameObj[i].AddComponent<MeshRenderer>();
				TopMeshGameObj[i].GetComponent<MeshRenderer>().sharedMaterial = transform.FindChild("TopMesh").gameObject.renderer.sharedMaterial;
				TopMeshGameObj[i].transform.parent=transform.FindChild("TopMesh");
				
				BodyCollGameObj[i] = new GameObject();
				BodyCollGameObj[i].name = ("Collider"+i);
				BodyCollGameObj[i].transform.position = new Vector3(i*modulecount,0,0);
				if(!is3DCollider){
					BodyCollGameObj[i].AddComponent<PolygonCollider2D>();
				}else{
					BodyCollGameObj[i].AddComponent<MeshCollider>();
					BodyCollGameObj[i].GetComponent<MeshCollider>().sharedMesh=new Mesh();
					BodyCollGameObj[i].GetComponent<MeshCollider>().sharedMesh.name=("Collider"+i);
				}
				BodyCollGameObj[i].transform.parent=transform.FindChild("BodyCollider");
			}
		}
	}
	
	/// <summary>
	/// The last chunk's x plus updateX is the right end of the built ground, so DistanceFromEnd
	/// counts back from there. With the last chunk at 195, updateX 5 and a distance of 20, x is
	/// 180, and the height there comes from the module plus HeightFromSurface.
	/// </summary>
	public void InstantiateObject(GameObject Object, int DistanceFromEnd, int HeightFromSurface)
	{
		int x = (int)(BodyMeshGameObj[BodyCollGameObj.Length-1].transform.position.x+updateX-DistanceFromEnd);
		Instantiate(Object, new Vector3(x,HeightFromSurface+height*terrain.module.GetInstant(x*freq,0,0)),Object.transform.rotation);
	}
	
	/// <summary>
	/// Gives the same position as InstantiateObject without spawning anything; the float distance
	/// is truncated together with the rest of x.
	/// </summary>
	public Vector3 getPosition(float DistanceFromEnd, float HeightFromSurface)
	{
		int x = (int)(BodyMeshGameObj[BodyCollGameObj.Length-1].transform.position.x+updateX-DistanceFromEnd);
		return new Vector3(x,HeightFromSurface+height*terrain.module.GetInstant(x*freq,0,0));
	}
	
}
