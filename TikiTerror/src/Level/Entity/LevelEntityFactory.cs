/*
 * Turns a level entity description (type, angle, position) into a live entity placed in the world.
 * Create picks a private builder by type. Each builder reads the type's descriptor from
 * AssetMappingLookup to set collidability. The animated pickup builders first register the base
 * atlas's animations in the static SpriteAnimationLookup if their names are missing, then bundle
 * them for the entity. Create then sets the origin, angle and world position on the result, adding
 * to any offset the builder already put in WorldPosition.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Config;
using TikiTerror.Level.Entity.Sprite;
using TikiTerror.Level.Entity.Tutorial;
using TikiTerror.Level.Entity.Trigger;

namespace TikiTerror.Level.Entity
{
	public static class LevelEntityFactory
	{
		#region Entity Factories

		/// <summary>
		/// Returns null, after a console message, for any type not listed, so callers must handle
		/// null. Otherwise the builder's entity is returned after placement: the origin is set to
		/// bottom centre, the angle is copied from the description, and the description's position
		/// plus the offset is added to the world position.
		/// </summary>
		public static ILevelEntity Create(LevelEntityVO entityVO, Vector2 offset)
		{
			ILevelEntity levelEntity;
			switch (entityVO.Type)
			{
				case LevelEntityType.TreeSpawn:
				case LevelEntityType.StatueSpawn:
				case LevelEntityType.BoulderSpawn:
				case LevelEntityType.FlowerSpawn:
				case LevelEntityType.ShrubSpawn:
				case LevelEntityType.RockSpawn:
				case LevelEntityType.Branch:
				case LevelEntityType.LavaPit:
				case LevelEntityType.SpikePit:
				case LevelEntityType.WaterPit:
				case LevelEntityType.VineTrap:
					// Decor and hazard types all go through one sprite-frame path keyed by the
					// type itself, so adding a static type here only needs a descriptor and
					// sprites for it.
					levelEntity = createSimpleLevelEntity(entityVO.Type);
					break;

				case LevelEntityType.BeastSpawn:
					levelEntity = createBeastLevelEntity();
					break;

				case LevelEntityType.Jewel:
					levelEntity = createJewelLevelEntity();
					break;

				case LevelEntityType.DynamitePowerup:
					levelEntity = createDynamiteLevelEntity();
					break;

				case LevelEntityType.JewelMultiplierPowerup:
					levelEntity = createJewelMultiplierLevelEntity();
					break;

				case LevelEntityType.BoostPowerup:
					levelEntity = createBoostLevelEntity();
					break;

				case LevelEntityType.InvinciblePowerup:
					levelEntity = createInvincibilityEntity();
					break;

				case LevelEntityType.SurfingPowerup:
					levelEntity = createSurfingEntity();
					break;

				case LevelEntityType.TikiCupToken:
					levelEntity = createTikiCupToken();
					break;

				case LevelEntityType.TutorialTrigger:
					// The description must really be a TutorialTriggerLevelEntityVO; with `as`,
					// any other object gives null here and reading Lesson then throws.
					var triggerVO = entityVO as TutorialTriggerLevelEntityVO;
					levelEntity = createTutorialTriggerEntity(triggerVO.Lesson);
					break;

				case LevelEntityType.VolcanoRocksTrigger:
					levelEntity = createVolcanoRocksTriggerEntity();
					break;

				case LevelEntityType.VolcanoRock:
					levelEntity = createVolcanoRockEntity();
					break;

				case LevelEntityType.MysteryPowerup:
					levelEntity = createMysteryLevelEntity();
					break;

				default:
					// Leaving before the placement steps below keeps them from running on an
					// unassigned entity.
					Console.WriteLine("Entity Type not currently supported");
					return null;
			}

			// On a TriggerLevelEntity this setter also rebuilds its local collision bounds around
			// the new origin. With bottom centre (0.5, 0) and a size of 100×40, the bounds become
			// (-50, 0)–(50, 40), so the trigger sits above its position.
			levelEntity.Origin = TRS.Local.BottomCenter;
			levelEntity.Angle = entityVO.Angle;
			// `+=` keeps the sprite offset that some builders store in WorldPosition. For example,
			// a sprite offset (0, 10), a description position (200, 300) and a level offset (0,
			// 1000) give (200, 1310).
			levelEntity.WorldPosition += entityVO.Position + offset;

			return levelEntity;
		} // Create()

		/// <summary>
		/// Picks one of the descriptor's sprites at random, so two entities of the same type can
		/// look different. It finds the atlas that holds that sprite name and builds a static
		/// entity from the atlas path and frame. WorldPosition starts at the sprite's offset for
		/// Create to add to.
		/// </summary>
		private static SimpleLevelEntity createSimpleLevelEntity(LevelEntityType type)
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(type);
			EntitySpriteVO spriteData = entityData.GetRandomSprite();

			string atlasPath;
			SpriteFrameVO spriteFrame = getSpriteFrameForEntity(spriteData, out atlasPath);

			SimpleLevelEntity entity = new SimpleLevelEntity(type, atlasPath, spriteFrame)
			                           	{
			                           		IsEntityCollidable = entityData.IsCollidableByDefault,
											WorldPosition = spriteData.Offset
			                           	};
			return entity;
		} // createSimpleLevelEntity()

		/// <summary>
		/// Chooses a random beast sprite, makes sure its animation is registered, and sets its
		/// playback rate. It picks a sound by sprite name and starts the entity at the sprite's
		/// offset.
		/// </summary>
		private static BeastLevelEntity createBeastLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.BeastSpawn);
			EntitySpriteVO spriteData = entityData.GetRandomSprite();

			// beasts share an atlas, so we have to make sure to load it if requested
			var beastAtlas = SpriteAnimationLookup.HasAnimation(spriteData.SpriteName) ? null :
				SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_beast.xml");
			// Null means the animation was already registered, so the beast atlas is neither
			// fetched nor parsed again; otherwise every animation parsed from it is added at once.
			if (beastAtlas != null)
			{
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(beastAtlas));
			}

			SpriteAnimationVO animationVO = SpriteAnimationLookup.GetAnimation(spriteData.SpriteName);
			// Sets the rate on the animation object that the lookup returns, before the entity is
			// built from it.
			animationVO.FramesPerSecond = 15;

			// Need to assign sound based on beast type
			string beastWavPath = null;
			// Sprite names not listed here leave the path null, and null is what the entity
			// receives.
			switch (spriteData.SpriteName)
			{
				case "beast_snake":
					beastWavPath = "/Application/assets/audio/TTSNAKE.wav";
					break;

				case "beast_cat":
					beastWavPath = "/Application/assets/audio/TTPANTHR.wav";
					break;

				case "beast_plant":
					beastWavPath = "/Application/assets/audio/TTPLANT.wav";
					break;

				case "beast_boar":
					beastWavPath = "/Application/assets/audio/TTBOAR.wav";
					break;
			}

			return new BeastLevelEntity(animationVO, beastWavPath)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault,
						WorldPosition = spriteData.Offset
			       	};
		} // createBeastLevelEntity()

		/// <summary>
		/// Collidability comes from the jewel descriptor. Only jewel_spin and particle_jewel are
		/// checked. The two multi animations are read without a check, so they must come out of the
		/// same base atlas parse.
		/// </summary>
		private static JewelLevelEntity createJewelLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.Jewel);

			// jewel entity needs 4 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("jewel_spin") &&
				SpriteAnimationLookup.HasAnimation("particle_jewel"));

			if (needAnimations)
			{
				// Jewels use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				// Parsing adds every animation in the base atlas, so one parse also serves the
				// other pickups that check for names from this atlas.
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			JewelAnimationVO jewelAnimation = new JewelAnimationVO()
			                                  	{
													Spin = SpriteAnimationLookup.GetAnimation("jewel_spin"),
													Collect = SpriteAnimationLookup.GetAnimation("particle_jewel"),
													Spin_Multi = SpriteAnimationLookup.GetAnimation("jewel_multi_spin"),
													Collect_Multi = SpriteAnimationLookup.GetAnimation("jewel_multi_collect"),
			                                  	};
			return new JewelLevelEntity(jewelAnimation)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault
			       	};
		} // createJewelLevelEntity()

		/// <summary>
		/// Builds the dynamite pickup from its spin and collect animations, loading the base atlas
		/// only when either name is missing. The collect animation's rate is set to 15 after
		/// lookup.
		/// </summary>
		private static DynamiteLevelEntity createDynamiteLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.DynamitePowerup);

			// dynamite entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("dynamite_spin") &&
				SpriteAnimationLookup.HasAnimation("dynamite_collect"));

			if (needAnimations)
			{
				// Dynamite uses the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			DynamiteAnimationVO animations = new DynamiteAnimationVO()
			                                 	{
			                                 		Spin = SpriteAnimationLookup.GetAnimation("dynamite_spin"),
			                                 		Collect = SpriteAnimationLookup.GetAnimation("dynamite_collect"),
			                                 	};
			// dynamite collect needs to be faster to match vo
			animations.Collect.FramesPerSecond = 15;

			return new DynamiteLevelEntity(animations)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault
			       	};
		} // createDynamiteLevelEntity()

		/// <summary>
		/// Builds the mystery pickup the same way, with mystery_spin and particle_mystery from the
		/// base atlas. Collidability comes from the mystery descriptor.
		/// </summary>
		private static MysteryLevelEntity createMysteryLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.MysteryPowerup);

			// mystery entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("mystery_spin") &&
				SpriteAnimationLookup.HasAnimation("particle_mystery"));

			if (needAnimations)
			{
				// Mystery powerups use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			MysteryLevelEntityAnimationVO animations = new MysteryLevelEntityAnimationVO()
			                                  	{
			                                  		Spin = SpriteAnimationLookup.GetAnimation("mystery_spin"),
			                                  		Collect = SpriteAnimationLookup.GetAnimation("particle_mystery"),
			                                  	};
			return new MysteryLevelEntity(animations)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault
			       	};
		} // createMysteryLevelEntity()

		/// <summary>
		/// The collect animation is particle_jewel, the same name the jewel uses, so whichever of
		/// the two builders runs first loads it for both.
		/// </summary>
		private static JewelMultiplierLevelEntity createJewelMultiplierLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.JewelMultiplierPowerup);

			// multiplier entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("multiplier_spin") &&
				SpriteAnimationLookup.HasAnimation("particle_jewel"));

			if (needAnimations)
			{
				// Multipliers use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			JewelMultiplierAnimationVO jewelMultiAnimation = new JewelMultiplierAnimationVO()
			                                                 	{
			                                                 		Spin = SpriteAnimationLookup.GetAnimation("multiplier_spin"),
			                                                 		Collect = SpriteAnimationLookup.GetAnimation("particle_jewel"),
			                                                 	};
			return new JewelMultiplierLevelEntity(jewelMultiAnimation)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault
			       	};
		} // createJewelMultiplierLevelEntity()

		/// <summary>
		/// Builds the boost pickup from the coconut spin and collect animations. The base atlas is
		/// parsed only if either is missing.
		/// </summary>
		private static BoostLevelEntity createBoostLevelEntity()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.BoostPowerup);

			// boost entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("coconut_spin") &&
				SpriteAnimationLookup.HasAnimation("coconut_collect"));

			if (needAnimations)
			{
				// Boosts use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			BoostAnimationVO boostAnimation = new BoostAnimationVO()
			                                  {
			                                  	Spin = SpriteAnimationLookup.GetAnimation("coconut_spin"),
			                                  	Collect = SpriteAnimationLookup.GetAnimation("coconut_collect"),
			                                  };
			return new BoostLevelEntity(boostAnimation)
			       {
			       	IsEntityCollidable = entityData.IsCollidableByDefault
			       };
		} // createBoostLevelEntity()

		/// <summary>
		/// Collidability comes from the boost descriptor, not an invincibility one. The load check
		/// tests the coconut names, so alien_spin and particle_jewel must be registered by that
		/// same base atlas parse to be found.
		/// </summary>
		private static InvincibilityLevelEntity createInvincibilityEntity()
		{
			// Reusing the boost entity assets due to lazyness
			const LevelEntityType ENTITY_TYPE = LevelEntityType.BoostPowerup;

			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(ENTITY_TYPE);

			// boost entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("coconut_spin") &&
				SpriteAnimationLookup.HasAnimation("coconut_collect"));

			if (needAnimations)
			{
				// Boosts use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			InvincibilityAnimationVO invincibilityAnimation = new InvincibilityAnimationVO()
			                                  {
			                                  	Spin = SpriteAnimationLookup.GetAnimation("alien_spin"),
			                                  	Collect = SpriteAnimationLookup.GetAnimation("particle_jewel"),
			                                  };
			return new InvincibilityLevelEntity(invincibilityAnimation)
			       {
			       	IsEntityCollidable = entityData.IsCollidableByDefault
			       };
		} // createInvincibilityEntity()

		/// <summary>
		/// Collidability also comes from the boost descriptor here. The surf animations are loaded
		/// from the base atlas when either is missing.
		/// </summary>
		private static SurfboardLevelEntity createSurfingEntity()
		{
			// Reusing the boost entity assets due to lazyness
			const LevelEntityType ENTITY_TYPE = LevelEntityType.BoostPowerup;

			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(ENTITY_TYPE);

			// surfboard entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("surf_spin") &&
				SpriteAnimationLookup.HasAnimation("surf_collect"));

			if (needAnimations)
			{
				// Surfboards use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			SurfboardAnimationVO surfboardAnimation = new SurfboardAnimationVO()
			                                  {
			                                  	Spin = SpriteAnimationLookup.GetAnimation("surf_spin"),
			                                  	Collect = SpriteAnimationLookup.GetAnimation("surf_collect"),
			                                  };
			return new SurfboardLevelEntity(surfboardAnimation)
			       {
			       	IsEntityCollidable = entityData.IsCollidableByDefault
			       };
		} // createSurfingEntity()

		/// <summary>
		/// Builds the cup token from cup_spin and particle_cupToken, loading the base atlas when
		/// either is missing.
		/// </summary>
		private static TikiCupLevelEntity createTikiCupToken()
		{
			EntityDescriptorVO entityData = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.TikiCupToken);

			// cup entity needs 2 animations, all from the same atlas
			bool needAnimations = !(
				SpriteAnimationLookup.HasAnimation("cup_spin") &&
				SpriteAnimationLookup.HasAnimation("particle_cupToken"));

			if (needAnimations)
			{
				// cups use the base atlas
				SpriteAtlasVO environmentBaseAtlas = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml");
				SpriteAnimationLookup.AddAnimation(SpriteAnimationParser.ParseAtlas(environmentBaseAtlas));
			}

			TikiCupAnimationVO cupAnimation = new TikiCupAnimationVO()
			                                  	{
			                                  		Spin = SpriteAnimationLookup.GetAnimation("cup_spin"),
			                                  		Collect = SpriteAnimationLookup.GetAnimation("particle_cupToken"),
			                                  	};
			return new TikiCupLevelEntity(cupAnimation)
			       	{
			       		IsEntityCollidable = entityData.IsCollidableByDefault
			       	};
		} // createTikiCupToken()

		/// <summary>
		/// Trigger entities carry no sprite, so only collidability and the lesson are set. The
		/// position comes later from Create.
		/// </summary>
		private static TriggerLevelEntity createTutorialTriggerEntity(TutorialLesson lesson)
		{
			EntityDescriptorVO descriptorVO = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.TutorialTrigger);

			TutorialTriggerLevelEntity entity = new TutorialTriggerLevelEntity(lesson)
			                                    	{
			                                    		IsEntityCollidable = descriptorVO.IsCollidableByDefault
			                                    	};
			return entity;
		} // createTutorialTriggerEntity()

		/// <summary>
		/// The trigger's size is a game constant. Create then sets the origin to bottom centre,
		/// which rebuilds the bounds so the box rests on the position.
		/// </summary>
		private static TriggerLevelEntity createVolcanoRocksTriggerEntity()
		{
			EntityDescriptorVO descriptorVO = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.VolcanoRocksTrigger);

			TriggerLevelEntity entity = new TriggerLevelEntity(LevelEntityType.VolcanoRocksTrigger, Core.GameConstants.TRIGGER_VOLCANO_ROCKS_SIZE)
			                            {
											IsEntityCollidable = descriptorVO.IsCollidableByDefault
			                            };
			return entity;
		} // createVolcanoRocksTriggerEntity()

		/// <summary>
		/// Picks a random rock sprite and uses its "_falling" variant, looked up by the combined
		/// name.
		/// </summary>
		private static VolcanoRockLevelEntity createVolcanoRockEntity()
		{
			EntityDescriptorVO descriptorVO = AssetMappingLookup.GetEntityDescriptorByType(LevelEntityType.VolcanoRock);
			EntitySpriteVO spriteVO = descriptorVO.GetRandomSprite();

			// The atlas lookup and frame lookup below use this suffixed name, not the chosen
			// sprite's own name.
			string falligSpriteName = spriteVO.SpriteName + "_falling";
			var atlas = SpriteAtlasManager.GetAtlasBySpriteName(falligSpriteName);
			var entity = new VolcanoRockLevelEntity(atlas.AtlasPath, atlas.SpriteLookup[falligSpriteName], null)
			             	{
			             		IsEntityCollidable = descriptorVO.IsCollidableByDefault
			             	};
			return entity;
		} // createVolcanoRockEntity()


		/// <summary>
		/// Returns the frame for the sprite's name and, through atlasPath, the path of the atlas
		/// that holds it.
		/// </summary>
		private static SpriteFrameVO getSpriteFrameForEntity(EntitySpriteVO eSprite, out string atlasPath)
		{
			SpriteAtlasVO atlas = SpriteAtlasManager.GetAtlasBySpriteName(eSprite.SpriteName);
			atlasPath = atlas.AtlasPath;

			return atlas.SpriteLookup[eSprite.SpriteName];
		} // getSpriteFrameForEntity()

		#endregion
	}
}
