using UnityEngine;

/// <summary>
/// Shows right page n and left page n-1, so page 0 shows a single right page; the page objects are
/// shown in Update and hidden only by HidePages.
/// </summary>
public class JournalScript : MonoBehaviour
{
    //Page Controller
    private int currentPage;
    public GameObject[] leftPages;
    public GameObject[] rightPages;
    private GameObject leftPage;
    private GameObject rightPage;

    //Buttons
    private GameObject backPage;
    private GameObject nextPage;

    // Start is called before the first frame update
    void Start()
    {
        //Set the starting page
        currentPage = 0;

        leftPage = GameObject.Find("LeftPage");
        rightPage = GameObject.Find("RightPage");
        backPage = GameObject.Find("BackPageButton");
        nextPage = GameObject.Find("NextPageButton");
    }

    // Update is called once per frame
    void Update()
    {
        /********************  First Page Logic ****************************/

        //If on first right page, then close left page and hide the back button
        if (currentPage == 0)
        {
            backPage.SetActive(false);
            nextPage.SetActive(true);
            leftPage.SetActive(false);
            // Every page is hidden before the index changes, so only the current pair is active.
            rightPages[0].SetActive(true);
        }
        else
        {
            backPage.SetActive(true);
            nextPage.SetActive(true);
            leftPage.SetActive(true);
            // leftPages must have at least rightPages.Length - 1 entries.
            leftPages[currentPage - 1].SetActive(true);
            rightPages[currentPage].SetActive(true);
        }

        /******************************************************************/


        /******************  Last Page Logic ******************************/
        //If on last right page, then hide the next button
        if (currentPage == rightPages.Length - 1)
        {
            nextPage.SetActive(false);
        }
        /******************************************************************/
    }

    /******************  Button Transition Logic ******************************/
    //If the next page button has been pressed
    public void ClickedNextPage()
    {
        HidePages();
        // Nothing limits the index here; only hiding the buttons keeps it in range.
        currentPage++;
    }

    //If the back page button has been pressed
    public void ClickedBackPage()
    {
        HidePages();
        currentPage--;
    }

    public void DestroyJournal()
    {
        Destroy(this.gameObject);
    }

    /******************************************************************/
    //Hides all pages
    public void HidePages()
    {
        for (int i = 0; i < leftPages.Length; i++)
        {
            leftPages[i].SetActive(false);
        }

        for (int i = 0; i < rightPages.Length; i++)
        {
            rightPages[i].SetActive(false);
        }
    }
}
