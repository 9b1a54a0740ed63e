/*
 * Keeps a scrolling strip of randomly chosen sprite pieces filling the renderer's local view
 * horizontally. Each Update appends pieces on the right until the strip passes the view's right
 * edge, then drops pieces from the left that have scrolled fully out of view. Two running edges,
 * layerLocalLeft and layerLocalRight, track the strip; consecutive pieces overlap by one pixel, so
 * each edge moves by width minus 1. The atlas texture is taken from TexturePool when the display
 * is built and handed back on unmanaged disposal.
 */
using System.Collections.Generic;
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D.Sprite;

using TikiTerror.Level.Base;
using TikiTerror.Camera;

namespace TikiTerror.Level
{
	public class HorizontalRepeatLevelRenderer : BaseLevelRenderer<SpriteList>
	{
		protected string atlasPath;
		protected List<SpriteFrameVO> layerPieceTypes;
		//split the layer into pieces, left and right set
		protected float layerLocalLeft;
		protected float layerLocalRight;

		protected Random rand;

		/// <summary>
		/// Applied to each piece when it is created, so changing it affects only pieces added
		/// later.
		/// </summary>
		public bool layerPieceFlipU = false;
		
		public HorizontalRepeatLevelRenderer(ParallaxCamera2D camera,
									   string atlasPath,
									   List<SpriteFrameVO> layerPieceTypes)
	  								   	: base(camera, createDisplay(atlasPath))
		{
			this.atlasPath = atlasPath;
			this.layerPieceTypes = layerPieceTypes;

			
			layerLocalLeft = FMath.Floor(getLocalRenderBounds().Point00.X);
			layerLocalRight = layerLocalLeft;

			rand = new Random();
		}

		protected static SpriteList createDisplay(string atlasPath)
		{
			return new SpriteList(new TextureInfo(TexturePool.AquireTexture(atlasPath)));
		}

		#region Base Methods

		public override void Update()
		{
			Bounds2 localBounds = getLocalRenderBounds();

			// Example with 64px pieces starting at 0: the right edge goes 0, 63, 126, and so on
			// until it reaches the view's right edge.
			while(layerLocalRight < localBounds.Point10.X)
				addNewPiece();
			// A piece is dropped only once its whole width lies left of the view, so a partly
			// visible piece stays.
			while(layerLocalLeft + getFirstPiece().CalcSizeInPixels().X < localBounds.Point00.X)
				removeFirstPiece();
		}

		#endregion

		#region Piece Management

		protected void removeFirstPiece()
		{
			var pieceToRemove = getFirstPiece();
			Display.RemoveChild(pieceToRemove, true);
			// Left advances by width minus 1, matching how right advanced for the
			// overlap.
			layerLocalLeft += pieceToRemove.CalcSizeInPixels().X - 1;
		}

		protected void addNewPiece()
		{
			SpriteFrame newPiece = new SpriteFrame(Display.TextureInfo);
			newPiece.FlipU = layerPieceFlipU;
			
			SpriteFrameVO newSpriteFrame = getNewSpriteFrame();
			newPiece.SetSpriteFrame(newSpriteFrame);
			newPiece.Position = new Vector2(layerLocalRight, 0); //aligned left
			newPiece.VertexZ = Display.VertexZ;
			
			Display.AddChild(newPiece);
			layerLocalRight += newPiece.CalcSizeInPixels().X - 1; //ignore the 1px overlap
		}

		protected SpriteFrame getFirstPiece()
		{
			// Children are appended in left-to-right order, so index 0 is always the leftmost
			// piece.
			return (SpriteFrame) Display.Children[0];
		}

		protected SpriteFrameVO getNewSpriteFrame()
		{
			// Picks uniformly from the piece list, which must not be empty.
			return layerPieceTypes[rand.Next(layerPieceTypes.Count)];
		}

		#endregion

		#region Base Methods
		
		protected override void disposeUnManaged()
		{
			// Balances the AquireTexture call made in createDisplay.
			TexturePool.ReleaseTexture(atlasPath);
			base.disposeUnManaged();
		}

		#endregion
	}
}
