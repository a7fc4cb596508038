using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// View side of a 7x7 LogicalBoard. gem[x, y] holds the Gem shown at each cell and changes only
/// through board events.
/// </summary>
public class VisualBoard : MonoBehaviour {

	public GameObject[] gemPrefabs;
	public GameObject[] spawnEffect;
	public GameObject[] blastEffect;
    public GameObject distortionEffect;
	public GameObject scoreText;
    public GameObject debris;
    public GameObject sphere;
    LogicalBoard lb;
	Gem[,] gem;
	List<Gem> toDestroy = new List<Gem>();

	public VisualBoard()
	{
		gem = new Gem[7, 7];
	}

	public void Start()
	{
    }

    //Marriage LogicalBoard with VisualBoard.
    public void AssignLogicalBoard(LogicalBoard lb)
	{
		// Each call adds another set of handlers. Call it once per board, or every event is
		// handled more than once.
		this.lb = lb;
        // Spawn Gems
		this.lb.SpawnGem += new LogicalBoard.SpawnEventHandler (OnSpawn);
        // Collect (destroy) Gems
		this.lb.CollectGem += new LogicalBoard.CollectEventHandler (OnCollect);
        // Move Gem
		this.lb.MoveGem += new LogicalBoard.MoveEventHandler (OnMove);
	}

    //thiết lập hàm sự kiện khi gem được di chuyển
	void OnMove(object sender, LogicalBoard.MoveEventArgs e)
	{
        // Get gem (1) will move at first position
		var g = GetGem((int)e.path [0].x, (int)e.path[0].y);

        // StarCoroutine: truyền tham số vào hàm sự kiện v.v...
        // Hàm chạy độc lập với chương trình
        // Gọi hàm di chuyển trực quan của gem 
		StartCoroutine(g.Move(e.path));
        
        // Tạm lưu lại vị trí đầu và cuối của đường đi gem
        var start = e.path[0];
        var destination = e.path[e.path.Count - 1];
		// The grid is updated at once while Move animates over later frames, so GetGem already
		// reports the destination. Copy before clearing the source cell.
		gem[(int)destination.x, (int)destination.y] = gem [(int)start.x, (int)start.y];
		gem[(int)start.x, (int)start.y] = null;
		g.x = (int)destination.x;
		g.y = (int)destination.y;
	}

    //thiết lập hàm sự kiện khi gem tạo ra
    void OnSpawn(object sender, LogicalBoard.SpawnEventArgs e)
	{
        // Spawn colours are 1-based: colour 1 picks gemPrefabs[0] and spawnEffect[0].
        var k = e.color - 1;
        var g = Instantiate(gemPrefabs[k], new Vector3(e.x, e.y), Quaternion.identity);

        // Liên kết nội dung với field trực quan
        Gem gp = g.GetComponent<Gem>();
        gem[e.x, e.y] = gp;
        gp.x = e.x;
        gp.y = e.y;
        gp.color = (Gem.GemColor)e.color;
        gp.state = Gem.State.Prepare;
        // Good level skips the spawn effect.
        if (Setting.graphicLevel != Setting.GraphicLevel.Good)
        {
            Instantiate(spawnEffect[k], new Vector3(e.x, e.y), Quaternion.identity);   // Spawn effect
        }
    }

    //thiết lập hàm sự kiện khi gem biến mất
    void OnCollect(object sender, LogicalBoard.CollectEventArgs e)
	{
		Gem g = GetGem (e.x, e.y);
        // The current combo is passed in so the blast sound can vary with it.
        Main.audioManager.PlayGemBlastSound(Main.score.combo);
		g.transform.Find("Mesh").gameObject.SetActive(false);
		// gem[x, y] still points at this dying gem until a move or spawn overwrites the cell.
		Destroy(g.gameObject, 2.1f);
        // Deactive Mesh object rather than destroy Gem object immediately in current frame. Because Debris offect relavies on the object's initital position (lag the position)
        
        // Ở chế độ Good thì bỏ qua bước spawn các hạt gem vỡ vụn ( hiệu ứng)
        if (Setting.graphicLevel != Setting.GraphicLevel.Good)
            Instantiate(blastEffect[e.color], new Vector3(e.x, e.y, 0), Quaternion.identity);

    }

    // Hàm lấy gem tại các vị trí theo tọa độ x, y
    public Gem GetGem (int x, int y)
	{
		// Out-of-range coordinates return null instead of throwing, so edge neighbours can be
		// queried freely.
		if (x < 0 || y < 0 || x > 6 || y > 6)
            return null;
		else return gem[x, y];
	}
	
    public void InstantiateDistortionEffect(int x, int y)
    {
        Instantiate(distortionEffect, new Vector3(x, y), Quaternion.identity);
    }

    public void InstantiateScoreText(int x, int y, int score)
    {
        // World cell to screen pixels. worldPositionStays is false, so those pixels become the
        // local position under scoreCanvas.
        var pos = (Vector2)Main.orthoCam.WorldToScreenPoint(new Vector3(x, y));
        var textGO = Instantiate(scoreText, pos, Quaternion.identity);
        textGO.GetComponent<Text>().text = score.ToString();
        textGO.transform.SetParent(Main.scoreCanvas.transform, false);
    }

    public void InstantiateDebris(int x, int y, int desX, int desY)
    {
        var debrisGO = Instantiate(debris, new Vector3(x, y), Quaternion.identity);
        // The debris needs its target cell after it is created.
        debrisGO.GetComponent<PowerUp5Debris>().SetDes(desX, desY);
    }

    public void InstantiateSphere(int x, int y)
    {
        Instantiate(sphere, new Vector3(x, y), Quaternion.identity);
    }
    public void DestroyGem()
    {
        // Removes one queued gem per call, oldest first. Does nothing when the list is empty.
        if(toDestroy.Count > 0)
        {
            var t = toDestroy[0];
            Destroy(t.gameObject);
            toDestroy.RemoveAt(0);
        }
    }

}
