// Stand-in for the Unity player's scenes: the host's part of each scene (its objects and their components), nothing more.
using System;
using UnityEngine;
using Calnevan.HoroSchool.View;
using Calnevan.HoroSchool.Ui;
using Calnevan.HoroSchool.Utils;
using Calnevan.HoroSchool.Statisitc;
using Calnevan.HoroSchool.Social.Facebook;
using Calnevan.Payment;

public static class SceneTable
{
    public static void Register()
    {
        Engine.Scenes["Init"] = () =>
        {
            Build("ApplicationDirector", go =>
            {
                go.AddComponent<ApplicationDirector>();
                Director(go.AddComponent<InitSceneDirector>());
            });
            Build("PaymentManager", go => go.AddComponent<PaymentManager>());
            Build("FacebookManager", go => go.AddComponent<FacebookManager>());
        };
        Engine.Scenes["Splash"] = () => Build("SplashScreenSceneDirector", go => Director(go.AddComponent<SplashScreenSceneDirector>()));
        Engine.Scenes["Loading"] = () => Build("LoadingSceneDirector", go =>
        {
            go.AddComponent<GameUpdateUtility>();
            Director(go.AddComponent<LoadingSceneDirector>());
            // The logo shows once the questions are updated (LoadingSceneDirector activates it).
            GameObject logo = go.transform.Find("logo").gameObject;
            logo.SetActive(false);
            logo.AddComponent<MainMenuLogoDropDown>();
            go.transform.Find("logo/bg").gameObject.AddComponent<MainMenuLogoBgRotate>();
            go.transform.Find("cloud").gameObject.AddComponent<MainMenuCloudMove>();
        });
        Engine.Scenes["Map"] = () => Build("MapSceneDirector", go =>
        {
            Director(go.AddComponent<MapSceneDirector>());
            go.AddComponent<StatisticManager>();
        });
        Engine.Scenes["GameStage"] = () => Build("GameStageSceneDirector", go =>
        {
            Director(go.AddComponent<GameStageSceneDirector>());
            go.AddComponent<StatisticManager>();
        });
    }

    // Built inactive, so that the fields are set before Awake, as Unity's serialized fields are.
    private static void Build(string name, Action<GameObject> fill)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        fill(go);
        go.SetActive(true);
    }

    private static void Director(SceneDirector director)
    {
        director.BackgroundMusic = director.transform.Find("BackgroundMusic").GetComponent<AudioSource>();
    }
}
