/*
 * Remote loading view that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MenuViewLoadingRemote : MenuView {
}
