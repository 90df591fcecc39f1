/*
 * Switches all registered themed components together. Awake publishes the static Instance and runs
 * Init, which calls SetUp on each component so their empty slots are filled before any Change.
 * Change sends the theme id to every component and also switches the game title to dark for id 1
 * or light for id 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour
{
    public static ThemeManager Instance;
    [SerializeField]
    private LoadingGameTitle gameTitle;
    [SerializeField]
    private List<UIComponent> components;
    protected virtual void Awake()
    {
        Instance = this;
        Init();
    }
    /// <summary>
    /// Skips duplicates. Add does not call SetUp, so a component added later keeps its unfilled
    /// slots until Init runs again.
    /// </summary>
    public void Add(UIComponent c){
        if(!components.Contains(c))
            components.Add(c);
    }
    public void Init(){
        for(int i = 0; i < components.Count; ++i){
            components[i].SetUp();
        }
    }
    public void Change(int id){
        for(int i = 0; i < components.Count; ++i){
            components[i].Change(id);
        }
        if(id == 1)// change to dark mode
        {
            gameTitle.ChangeDarkMode();
        }
        if(id == 0)// change back to normal
        {
            gameTitle.ChangeLightMode();
        }
    }
}
