/*
 * Runs the top-down mini-game loop. Start points InputManager at MyCameras and enables only the
 * General UI group. Update recycles road chunks and obstacles once they fall 10 units behind the
 * car. A recycled chunk moves to the end of the chunk named by its GoNumber and may get an
 * obstacle near that spot. GameOver shows the page and stops the car, and Refresh reloads scene
 * index 0.
 */
using UnityEngine;

public class TopDownGamePlay : MonoBehaviour
{

    public Transform CarPosition;
    public TopDownCarMove Mymove;

    public Camera[] MyCameras;

    [System.Serializable]
    public class TopDownChunk
    {
        public Transform Transform;
        public Transform EndTransform;
        /// <summary>
        /// Index into MyChunks of the chunk this one is placed after when recycled.
        /// </summary>
        public int GoNumber;
    }

    public TopDownChunk[] MyChunks;

    public TopDownObstacle[] MyObstacles;


    void Start()
    {
        InputManager.InputCamerasArr = MyCameras;
        InputManager.SetActiveUIGroups(new UiGroups[] { UiGroups.General });
    }


    void Update()
    {
        for (int i = 0; i < MyChunks.Length; i++)
        {
            if (MyChunks[i].EndTransform.position.z < CarPosition.position.z - 10)
            {
                // GoNumber must name the chunk that is currently last in line. For example, three
                // chunks with GoNumber 2, 0, 1 place 0 after 2, 1 after 0 and 2 after 1.
                MyChunks[i].Transform.position = MyChunks[MyChunks[i].GoNumber].EndTransform.position;

                TopDownObstacle o = GetFreeObstalce();
                if (o != null)
                {
                    // Random.Range with ints excludes 6, so the obstacle lands from 5 units before
                    // to 5 units past that z. Nothing is placed when every obstacle is active.
                    o.Activate(MyChunks[MyChunks[i].GoNumber].EndTransform.position.z + Random.Range(-5, 6));
                }
            }
        }

        for (int i = 0; i < MyObstacles.Length; i++)
        {
            if (MyObstacles[i].MyTransform.position.z < CarPosition.position.z - 10)
            {
                MyObstacles[i].Deactive();
            }
        }

    }

    /// <summary>
    /// Returns the first inactive obstacle in array order, or null.
    /// </summary>
    public TopDownObstacle GetFreeObstalce()
    {
        for (int i = 0; i < MyObstacles.Length; i++)
        {
            if (!MyObstacles[i].MyGameObject.activeSelf)
            {
                return MyObstacles[i];
            }
        }
        return null;
    }

    public void GameOver()
    {
        GameOverPage.SetActive(true);
        // Setting Dead makes TopDownCarMove.Update return early, stopping the car and its slide.
        Mymove.CurrentLive = TopDownCarStateLive.Dead;
    }

    public GameObject GameOverPage;

    public void Refresh()
    {
        // Application.LoadLevel(0) loads the first scene in the build settings.
        Application.LoadLevel(0);
    }
}
