// The scenes of the build, made in code on the stand-in engine: the objects, components and references that the
// game's code needs in the intro scene and the game scene, with blank placeholders for the art. No level content.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Starts the build's first scene, as the player does.</summary>
    public static void Start()
    {
        Engine.Scenes = new[] { "0_intro", "1_game" };
        Engine.BeginScene();
        Build(0, "0_intro");
        Engine.EndScene();
    }

    public static void Build(int index, string name)
    {
        if (index == 0) Intro(); else Game();
    }

    static void Intro() { AddInputManager(new GameObject("InputManager")); }

    static void Game() { AddInputManager(new GameObject("InputManager")); }

    /// <summary>The default key binding (keyboard column, gamepad column) of every button the game asks InputManager for.</summary>
    static readonly (string name, KeyCode key, KeyCode pad, string axis, bool positive)[] Buttons =
    {
        ("Use", KeyCode.E, KeyCode.JoystickButton0, "", true),
        ("Move Right", KeyCode.D, KeyCode.None, "L Horizontal", true),
        ("Move Left", KeyCode.A, KeyCode.None, "L Horizontal", false),
        ("Move Up", KeyCode.W, KeyCode.None, "L Vertical", false),
        ("Move Down", KeyCode.S, KeyCode.None, "L Vertical", true),
        ("Telekinesis", KeyCode.Alpha1, KeyCode.JoystickButton2, "", true),
        ("Mind control", KeyCode.Alpha2, KeyCode.JoystickButton3, "", true),
        ("Memory erase", KeyCode.Alpha3, KeyCode.JoystickButton1, "", true),
        ("Combustion", KeyCode.Alpha4, KeyCode.JoystickButton5, "", true),
        ("Toggle Inventory", KeyCode.I, KeyCode.JoystickButton6, "", true),
        ("Map", KeyCode.M, KeyCode.None, "D Pad Y", false),
        ("Journal", KeyCode.Tab, KeyCode.None, "D Pad Y", true),
        ("Target Up", KeyCode.UpArrow, KeyCode.None, "R Vertical", false),
        ("Target Right", KeyCode.RightArrow, KeyCode.None, "R Horizontal", true),
        ("Target Left", KeyCode.LeftArrow, KeyCode.None, "R Horizontal", false),
        ("Target Down", KeyCode.DownArrow, KeyCode.None, "R Vertical", true),
        ("Targeting", KeyCode.T, KeyCode.JoystickButton4, "", true),
        ("Mount", KeyCode.R, KeyCode.JoystickButton9, "", true),
        ("Use Flashlight", KeyCode.F, KeyCode.JoystickButton8, "", true),
        ("Quick save", KeyCode.F5, KeyCode.None, "", true),
        ("Quick load", KeyCode.F9, KeyCode.None, "", true),
    };

    public static InputManager AddInputManager(GameObject go)
    {
        var im = go.AddComponent<InputManager>();
        foreach (var b in Buttons)
            im.buttonList.Add(new CustomButton { name = b.name, keyID = "", bcode = new[] { b.key, b.pad }, axis = new[] { "", b.axis }, axisSidePositive = new[] { true, b.positive } });
        return im;
    }
}
