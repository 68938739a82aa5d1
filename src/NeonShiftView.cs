/*
 * Gathers the scene's view components in one place, so other elements reach them through app.view,
 * for example app.view.cameraView or app.view.powerUpsView.
 */
using UnityEngine;

public class NeonShiftView : NeonShiftElement {

	public PlayerView playerView;
	public GlowView glowView;
	public CameraView cameraView;
	public StarView starView;
	public EffectsView effectsView;
	public CanvasView canvasView;
	public ComboSequence comboSequence;
	public GameLevelBuildier gameLevelBuildier;
	public ObstaclesView obstaclesView;
	public AdManager adManager;
	public CanvasStartMenuView canvasStartMenuView;
	public InfoCanvasView InfoCanvasView;
	public PowerUpsView powerUpsView;
	public SettingsView settingsView;
}
