/*
 * Draws the momentum bar near the bottom of the screen, but only while playing and not paused. Its
 * width follows HitResolver's current momentum maximum, at 512 px for the initial maximum. The
 * texture is neutral within ±5, broken at or beyond ±max and winning in between. Two cover strips
 * hide the bar except for the part that grows out from the centre toward the side of the
 * momentum's sign.
 */
using UnityEngine;

public class MomentumBarController : MonoBehaviour
{
	public Texture2D textureNeutral;
	public Texture2D textureWinning;
	public Texture2D textureBroken;
	public Texture textureCover;
	public Texture textureBarP1;
	public Texture backgroundTexture;
	public Texture textureBarP2;
	public Texture barTexture;
	public GUITexture momentumBar;
	public Color neutralColor;
	public Color winningColor;
	public Color brokenColor;
	private Texture momentumBarTexture;
	public float moveSpeed = 140f;
	private float momentumUnitInPixels;
	private Rect backgroundSize;
	private Rect barSize;
	private float backgroundTargetWidth;
	private float barTargetWidth;

	private void Start()
	{
		this.momentumBar.texture = this.textureNeutral;
		// Pixels per unit of momentum. An initial maximum of 100 would give 5.12.
		this.momentumUnitInPixels = 512f / HitResolver.GetMomentumMaxInitial();
		this.backgroundSize = new Rect(-256f, -24f, 512f, 48f);
		this.barSize = new Rect(0f, -22f, 0f, 44f);
		this.momentumBar.pixelInset = this.barSize;
		this.guiTexture.pixelInset = this.backgroundSize;
	}

	private void Update()
	{
	}
	
	private void OnGUI()
	{
		if ((PersistentData.gameState == GameState.playing) && !DuelManager.IsPaused())
		{
			float barWidth = this.momentumUnitInPixels * HitResolver.GetMomentumMax();
			float momentum = HitResolver.GetMomentum();
			if ((momentum < 5f) && (momentum > -5f))
			{
				this.momentumBarTexture = this.textureNeutral;
			}
			else if ((momentum <= -HitResolver.GetMomentumMax()) || (momentum >= HitResolver.GetMomentumMax()))
			{
				this.momentumBarTexture = this.textureBroken;
			}
			else
			{
				this.momentumBarTexture = this.textureWinning;
			}
			
			// For positive momentum m, negativeMomentum stays m and positiveMomentum becomes 0.
			// For negative momentum the roles swap.
			float negativeMomentum = momentum;
			float positiveMomentum = momentum;
			
			if (momentum < 0f)
			{
				negativeMomentum = 0f;
			} else if (momentum > 0f)
			{
				positiveMomentum = 0f;
			}
			//Background
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - barWidth * 0.5f - 4, 526f, barWidth + 8, 56f), this.backgroundTexture);
			//Bar
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - barWidth * 0.5f, 530, barWidth, 48), this.momentumBarTexture);
			
			//Cover left
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - barWidth * 0.5f, 530, (barWidth * 0.5f) + (positiveMomentum * momentumUnitInPixels * 0.5f), 48f), this.textureCover);
			//Cover right
			GUI.DrawTexture(new Rect(Screen.width * 0.5f + (negativeMomentum * momentumUnitInPixels * 0.5f), 530, (barWidth * 0.5f) - (negativeMomentum * momentumUnitInPixels * 0.5f), 48f), this.textureCover);
		}
	}
}
