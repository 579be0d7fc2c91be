/*
 * Builds each level's objects as scene data would: Register hands the two builders to the engine,
 * whose LoadLevel runs them with waking held off and then wakes what is active. Each builder
 * starts with Common, creates named objects, assigns the scripts' fields directly and gives each
 * Animator a controller function in place of an asset. Victim fills fields by reflection, so their
 * names bind the victim scripts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes' part: builds level 0 (the menu) and level 1 (the game) as the scenes would, wires
/// the scripts' fields, and gives each Animator its controller. Sprites and clips are blank
/// placeholders with names.
/// </summary>
public static class Levels
{
    public static void Register()
    {
        Engine.RegisterLevel(0, Menu);
        Engine.RegisterLevel(1, Game);
    }

    private static void Menu()
    {
        Common();
        MenuController menu = Add<MenuController>("Options");
        menu.tapToChangeMessage = Add<TextMesh>("TapToChange", menu.transform);
        menu.tapToChangeMessage.text = "Tap to change";
        menu.optionCar = Add<SpriteRenderer>("Car", menu.transform);
        menu.optionBus = Add<SpriteRenderer>("Bus", menu.transform);
        menu.optionPlane = Add<SpriteRenderer>("Plane", menu.transform);
        menu.optionTahir = Add<SpriteRenderer>("Tahir", menu.transform);
        MakeButton("Play", 0, null);
        MakeButton("Leaderboard", 2, null);
        MakeButton("Achievements", 3, null);
        // The menu's fade carries level 1 and the game's carries level 0, so each fade leads to
        // the other level.
        menu.fade = Fades(1);
    }

    private static void Game()
    {
        Common();
        GameController game = Add<GameController>("GameController");
        // Any nonzero state starts the swing, not only 1, and Action_Done holds until state is set
        // back to 0.
        game.character = Add<Gullu>("Gullu");
        // state 1 swings (Hit), which ends in Action_Done after 0.5 s; state 0 goes back to Idle.
        game.character.animator = Animate(game.character.gameObject, "Idle", a => a.GetInteger("state") == 0 ? "Idle"
            : a.state == "Idle" ? "Hit" : a.state == "Hit" && a.stateTime >= 0.5f ? "Action_Done" : a.state);
        game.car = Victim<Car>("Car");
        game.bus = Victim<Bus>("Bus");
        game.plane = Victim<Plane>("Plane");
        game.tahir = Victim<Tahir>("Tahir");
        Ground ground = Add<Ground>("Ground");
        ground.gameObject.AddComponent<Collider2D>();
        // Ground is the only object given a Collider2D, so the engine's physics stops falling
        // pieces at y -4 and sends them OnCollisionEnter2D.
        ground.transform.position = new Vector3(0f, -4f, 0f);
        game.hud = Add<HUD>("HUD");
        game.hud.score = Add<TextMesh>("Score", game.hud.transform);
        game.hud.crosses = new List<SpriteRenderer>();
        for (int i = 1; i <= 5; i++)
        {
            game.hud.crosses.Add(Add<SpriteRenderer>("Cross" + i, game.hud.transform, false));
        }
        game.result = Add<Result>("Result", null, false);
        game.result.scoreNow = Add<TextMesh>("ScoreNow", game.result.transform);
        game.result.scoreBest = Add<TextMesh>("ScoreBest", game.result.transform);
        // PlayAgain and Menu are children of the inactive Result, so Engine.Find, and with it the
        // tap command, reaches them only while Result is active.
        MakeButton("PlayAgain", 1, game.result.transform);
        MakeButton("Menu", 4, game.result.transform);
        game.tutorial = Add<Tutorial>("Tutorial", null, false);
        game.fadeToBlack = Fades(0);
    }

    /// <summary>
    /// Make's SetActive and AddComponent both call Engine.Wake, which does nothing while
    /// LoadLevel's loading flag is set; run outside LoadLevel, a builder would send Awake before
    /// the fields below are assigned.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    private static GameObject Make(string name, Transform parent, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    private static Animator Animate(GameObject go, string state, Func<Animator, string> controller)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.controller = controller;
        animator.Play(state);
        return animator;
    }

    private static void Common()
    {
        Add<Camera>("Main Camera");
        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.gameObject.AddComponent<AudioSource>();
        // GetFields returns the public fields, and each gets a clip named after it, which
        // AudioSource.PlayClipAtPoint prints when played.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
        {
            field.SetValue(audio, new AudioClip(field.Name));
        }
    }

    private static void MakeButton(string name, int type, Transform parent)
    {
        Button button = Add<Button>(name, parent);
        button.buttonType = type;
        button.normal = Add<SpriteRenderer>("Normal", button.transform);
        button.pressed = Add<SpriteRenderer>("Pressed", button.transform);
    }

    /// <summary>
    /// The fade-out starts inactive, holding the target level, while FadeFromBlack starts active
    /// and so is woken and started when the level loads.
    /// </summary>
    private static FadeToBlack Fades(int level)
    {
        FadeToBlack fade = Add<FadeToBlack>("FadeToBlack", null, false);
        fade.fadeToLevel = level;
        fade.m_sprite = fade.gameObject.AddComponent<SpriteRenderer>();
        FadeFromBlack from = Add<FadeFromBlack>("FadeFromBlack");
        from.m_sprite = from.gameObject.AddComponent<SpriteRenderer>();
        return fade;
    }

    /// <summary>
    /// An inactive victim: its animator shows Name_Damage_N for damage N, at most 4; a Smash child
    /// goes from Hit to Hit_Complete after 0.25 s; each Piece field holds an inactive prefab with a
    /// Rigidbody2D, named Name_Field.
    /// </summary>
    private static T Victim<T>(string name) where T : MonoBehaviour, new()
    {
        T victim = Add<T>(name, null, false);
        // GetField returns null when the type has no public field of that name, and SetValue then
        // throws. Damage 7 clamps to 4 and shows Name_Damage_4; unset damage reads 0.
        typeof(T).GetField("animator").SetValue(victim, Animate(victim.gameObject, name + "_Damage_0",
            a => name + "_Damage_" + Math.Min(a.GetInteger("damage"), 4)));
        // Smash waits inactive in Hit_Complete; Play("Hit") resets stateTime, and after 0.25 s,
        // about 15 frames, it returns to Hit_Complete.
        typeof(T).GetField("smash").SetValue(victim, Animate(Make("Smash", victim.transform, false), "Hit_Complete",
            a => a.state == "Hit" && a.stateTime >= 0.25f ? "Hit_Complete" : a.state));
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Piece))
            {
                Piece piece = Add<Piece>(name + "_" + char.ToUpper(field.Name[0]) + field.Name.Substring(1), victim.transform, false);
                piece.gameObject.AddComponent<Rigidbody2D>();
                field.SetValue(victim, piece);
            }
        }
        return victim;
    }
}
