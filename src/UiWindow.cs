using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiWindow : MonoBehaviour
{
    public Button exitBtn;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        exitBtn.onClick.AddListener(() =>
        {
            exitWindow();
        }
        );
    }

    public void exitWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void enableWindow()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    private void OnDisable()
    {
        Singleton<MainManager>.Instance.saveState("jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok");
    }
}
