/*
 * Splits a coin amount into bill sprites with a greedy algorithm, filling billImages from the
 * first slot and hiding any slots left over. CalculateButton_Click parses the input field and
 * passes the number to SetBillSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class BillsController : MonoBehaviour
{
    public Image[] billImages;
    public Sprite[] billsSprites;
    public int[] billValues;
    public InputField inputField;

	public GameObject MyGameObject;


    public void CalculateButton_Click()
    {
        int coins = 0;
        if (int.TryParse(inputField.text, out coins))
            SetBillSprites(coins);
        else
            Debug.Log("input an integer");
    }

    public void SetBillSprites(int coins)
    {
        int imageIndex = 0;
        while (true)
        {
            int index = -1;
            // Scanning from the highest index picks the largest bill that fits, provided
            // billValues is sorted ascending. Example with {1, 5, 10} and 17 coins: 10, 5, 1, 1.
            for (int i = billValues.Length - 1; i >= 0; i--)
            {
                if (coins >= billValues[i])
                {
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {
                coins -= billValues[index];
                billImages[imageIndex].sprite = billsSprites[index];
                billImages[imageIndex].enabled = true;
                imageIndex++;

                // Once the amount is used up, the remaining image slots are hidden so sprites from
                // earlier calls do not stay visible.
                if (coins <= 0)
                {
                    for (int i = imageIndex; i < billImages.Length; i++)
                        billImages[i].enabled = false;
                    break;
                }
                else if (imageIndex >= billImages.Length)
                {
                    // When there are more bills than image slots, the leftover amount is only
                    // logged.
                    Debug.Log("Ran out of images, still " + coins + " left.");
                    break;
                }
            }
            else
            {
                // Also reached right away for zero or negative input, which hides every image
                // slot.
                Debug.Log("coins is less than smallest bill");
                for (int i = imageIndex; i < billImages.Length; i++)
                    billImages[i].enabled = false;
                break;
            }
        }
    }
}
