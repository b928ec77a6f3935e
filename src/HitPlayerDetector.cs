/*
 * Reports player contact to GameManager. isByTrigger selects which physics callback acts, so one
 * detector responds either to solid collisions or to trigger overlaps, never both. In trigger
 * mode, Obstacle calls Lose and Win calls Win. In collision mode, only Obstacle acts.
 */
using UnityEngine;

public class HitPlayerDetector : MonoBehaviour
{
    public MyDetectorType myDetectorType;
    public bool isByTrigger;
    private void OnCollisionEnter(Collision collision)
    {
        if (!isByTrigger)
        {
            print("OnCollisionEnter:" + collision.gameObject.name);
            // Repeated hits cause no further effect, because Lose only acts while the game is
            // PLAYING.
            if (collision.gameObject.CompareTag("Player"))
            {
                switch (myDetectorType)
                {
                    case MyDetectorType.Obstacle:
                        GameManager.Instance.Lose();
                        break;
                    case MyDetectorType.Win:

                        break;
                    case MyDetectorType.CheckPoint:

                        break;
                }
            }
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if (isByTrigger)
        {
            switch (myDetectorType)
            {
                case MyDetectorType.Obstacle:
                    if (other.CompareTag("Player"))
                    {
                        GameManager.Instance.Lose();
                    }
                    break;
                case MyDetectorType.Win:
                    if (other.CompareTag("Player"))
                    {
                        GameManager.Instance.Win();
                    }
                    break;
            }
        }
    }
}
public enum MyDetectorType
{
    Obstacle,
    Win,
    CheckPoint
}
