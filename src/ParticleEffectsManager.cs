/*
 * Keeps a fixed pool of particles, fills them through several spawn methods, ages and moves them
 * on every scheduled Tick, and draws them each frame as textured quads blended additively. The
 * live particles are always the entries before index ActiveParticles. Spawners take the entry at
 * that index, and Tick moves dead entries past it, so Particle objects are reused rather than
 * created. Tick is registered with the Scheduler and DrawParticles with AdHocDraw. OnExit empties
 * the pool and releases the GPU resources, and spawners silently drop particles when the pool is
 * full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Underline
{
	public class ParticleEffectsManager : Node
	{
		/// <summary>
		/// Field order and types must match the VertexFormat array given to ImmediateModeQuads
		/// (Float2, Float2, Float4) and the attribute bindings 0 to 2 in DrawParticles; changing
		/// one without the others breaks the vertex layout.
		/// </summary>
		public struct VertexData
        {
            public Vector2 position;
            public Vector2 uv;
            public Vector4 color;
        }
		
		/// <summary>
		/// Mutable entry that is reused in place; each spawner overwrites the fields it uses, so a
		/// field it skips keeps the value from the slot's previous particle.
		/// </summary>
		public class Particle
		{
			public Vector2 position;			// in screen space
			public Vector2 velocity;
			public Vector2 friction;
			public Vector4 color;
			public Vector4 startColor;
			public Vector4 startColorVar;
			public Vector4 endColor;
            public float startScale;
            public float endScale;
			public float time;
			public float lifetime;				// in sec
			public Vector2 size;
			public Vector2 size_delta;
			public float gravity;
			public ParticleType type;
		}
		
		public enum ParticleType {
			Default = 0,
			Multiplier2x,
			Multiplier3x,
			Multiplier4x,
			Multiplier5x,
			Multiplier6x,
			Multiplier7x,
			Multiplier8x
		}
		
		/// <summary>
		/// Sizes both the particle pool and the quad buffer, so DrawParticles can always fit every
		/// live particle.
		/// </summary>
		private int max_particles { get { return 1500; } }
		
		public List<Particle> Particles;
		/// <summary>
		/// Count of live particles at the front of Particles; every spawner and Tick keep it
		/// between 0 and Particles.Count.
		/// </summary>
		public int ActiveParticles;
		
		public VertexData[] VertexDataArray;
		
		public ShaderProgram ShaderProgram;  
		public Texture2D ParticleDotTexture;
		
		private ImmediateModeQuads<VertexData> imm_quads;

		//empty particle effcts are created by default
		public ParticleEffectsManager ()
		{
			Particles = new List<Particle> ();
			for (int i = 0; i < max_particles; i++) {
				Particles.Add (new Particle ());
			}

			ShaderProgram = new ShaderProgram (@"/Application/shaders/pfx.cgx");
			ParticleDotTexture = new Texture2D ("/Application/assets/Particles/particleTexture.png", false);
			
			
			// An interval of 0 runs Tick every frame.
			Scheduler.Instance.Schedule (this, Tick, 0.0f, false, 0);
			AdHocDraw += DrawParticles;
			
			imm_quads = new ImmediateModeQuads<VertexData>(Director.Instance.GL, (uint)max_particles,
				new VertexFormat[]{VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4});


			RegisterDisposeOnExitRecursive();
		}

		/// <summary>
		/// After Clear, Particles.Count is 0, so each spawner's full-pool check (0 &gt;= 0) returns
		/// early and no particle is added after exit.
		/// </summary>
		public override void OnExit ()
		{
			Particles.Clear ();
			ActiveParticles = 0;
			ParticleDotTexture.Dispose ();
            ShaderProgram.Dispose();
			imm_quads.Dispose();
			base.OnExit();
		}
		
		public void Tick(float dt)
		{
			// Fraction of the pool in use, which makes particles age faster when the pool is busy:
			// with 750 of 1500 live, density is 0.5 and time grows by 1.5 * dt per tick, so a 1.5
			// s particle expires after about 1 s.
			float density = ((float)ActiveParticles / (float)Particles.Count);
			
			// update particles
			for (int i = 0; i < ActiveParticles; i++)
			{
				var p = Particles[i];
				// Motion is applied once per tick and is not scaled by dt, so speeds are in pixels
				// per frame.
				p.position += p.velocity;
				// Each tick removes gravity * 0.5 from the vertical velocity; the water particle's
				// negative gravity of -0.025 instead adds 0.0125 upward.
				p.velocity += new Vector2 (0, p.gravity * -0.5f);
				p.velocity *= p.friction;
				
				p.time += dt;
				
				// change state based on time
				p.time += dt * density;
				// normalized age in the range 0 - 1
				float norm_time = p.time / p.lifetime;
				
				// interpolate colors
				p.color.R = p.startColor.R + (p.endColor.R - p.startColor.R) * norm_time;
				// Linear blend from startColor to endColor by normalized age; the AddParticle and
				// AddParticleWater spawners set both colors equal, so their color stays fixed.
				p.color.G = p.startColor.G + (p.endColor.G - p.startColor.G) * norm_time;
				p.color.B = p.startColor.B + (p.endColor.B - p.startColor.B) * norm_time;
                p.color.A = p.startColor.A + (p.endColor.A - p.startColor.A) * norm_time;
				
				// interpolate scale
				var current_scale = p.startScale + (p.endScale - p.startScale) * norm_time;
				// Size is rebuilt from the scale every tick, so a value written to size by a
				// spawner only matters until the first update.
				p.size = Vector2.One * current_scale;
			}
			
			// Removal runs as a separate pass after every particle has been updated.
			for (int i = 0; i < ActiveParticles; i++) {
				var p = Particles[i];
				
				// A zero or negative size forces the particle to expire in this same pass.
				if(p.size.X <= 0.0f || p.size.Y <= 0.0f)
					p.time = p.lifetime;

				if(p.time >= p.lifetime) {
					// Swap-and-pop removal: the dead particle goes to the last live slot and the
					// count drops, and i-- re-checks the particle just swapped in. With 5 live and
					// index 1 dead, slot 4 moves to 1 and 4 live remain. Draw order is not
					// preserved.
					Particles[i] = Particles[ActiveParticles - 1];
					Particles[ActiveParticles - 1] = p;
					ActiveParticles--;
					i--;
				}
			}
		}
		
		public void DrawParticles()
		{
			// Replaces the model matrix with identity so particle positions are drawn as given;
			// the Pop at the end restores it.
			Director.Instance.GL.ModelMatrix.Push ();
			Director.Instance.GL.ModelMatrix.SetIdentity ();
			
			Matrix4 mvp;
			mvp = Director.Instance.GL.GetMVP();
			ShaderProgram.SetUniformValue (ShaderProgram.FindUniform ("MVP"), ref mvp);
			ShaderProgram.SetAttributeBinding (0, "iPosition");
			ShaderProgram.SetAttributeBinding (1, "iUV");
			ShaderProgram.SetAttributeBinding (2, "iColor");
			Director.Instance.GL.Context.SetShaderProgram(ShaderProgram);
			Director.Instance.GL.Context.Enable(EnableMode.Blend);
            // Additive blending: overlapping particles brighten toward white instead of hiding
            // each other.
            Director.Instance.GL.Context.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.One);
			Director.Instance.GL.Context.Disable (EnableMode.DepthTest);
			Director.Instance.GL.Context.SetTexture(0, ParticleDotTexture);
			
			
            Common.Assert (ActiveParticles <= imm_quads.MaxQuads);

            imm_quads.ImmBeginQuads((uint)ActiveParticles);


			
			for(int i = 0; i < ActiveParticles; i++) {
				var p = Particles[i];
				// Each quad spans from position to position + size, with UVs mapping the whole
				// texture across it.
				imm_quads.ImmAddQuad(
					new VertexData { position = p.position + new Vector2(0, 0)		  		, uv = new Vector2(0.0f, 0.0f), color = p.color },
					new VertexData { position = p.position + new Vector2(p.size.X, 0)		, uv = new Vector2(1.0f, 0.0f), color = p.color },
					new VertexData { position = p.position + new Vector2(0, p.size.Y)		, uv = new Vector2(0.0f, 1.0f), color = p.color },
					new VertexData { position = p.position + new Vector2(p.size.X, p.size.Y), uv = new Vector2(1.0f, 1.0f), color = p.color }
				);
			}
			
			imm_quads.ImmEndQuads();
			// Unbinds the shader and vertex buffer so later drawing does not reuse this pass's
			// state.
			Director.Instance.GL.Context.SetShaderProgram(null);
			Director.Instance.GL.Context.SetVertexBuffer(0, null);
			Director.Instance.GL.ModelMatrix.Pop ();
		}

        public void RemoveTileEffect(Vector2 spawnPos)
        {
			// spawn effects
			Vector2 spawn = spawnPos + Vector2.UnitX * -8f;
			int count = 100;
			
			float jitterSizeStart = 8f;
			// Random.Next's upper bound is exclusive, so this is Next(600, 1400) / 100, giving a
			// start scale from 6.00 to 13.99 that all 100 particles of this burst share.
			float startScaleVar = (float)Globals.random.Next((int)((10f - jitterSizeStart / 2) * 100), (int)((10f + jitterSizeStart / 2) * 100)) / 100.0f;
			
			float jitterSizeEnd = 0;
			// With a jitter of 0 both bounds are 400 and Next returns 400, so the end scale is
			// exactly 4.0.
			float endScaleVar = (float)Globals.random.Next((int)((4f - jitterSizeEnd / 2)* 100), (int)((4f + jitterSizeEnd / 2)* 100)) / 100.0f;
						
			var startColor = new Vector4 (0.89f, 0.56f, 0.36f, 1.0f);
			var startColorVar = new Vector4 (0.2f, 0.2f, 0.2f, 0.5f);
			var endColor = new Vector4 (0.0f, 0.0f, 0.0f, 0.84f);
			var endColorVar = new Vector4 (0.0f, 0.0f, 0.0f, 0.0f);
			
			AddParticlesBurstRemoveTile(count, spawn, Vector2.UnitY * 1.5f,  
			startColor, startColorVar, endColor, endColorVar, 6, startScaleVar, endScaleVar, ParticleType.Default);
        }
		
		public void RemoveBonusTileEffect(Vector2 spawnPos)
        {
			// spawn effects
			Vector2 spawn = spawnPos + Vector2.UnitX * -8f;
			int count = 100;
			
			float jitterSizeStart = 22f;
			// Gives Next(-100, 2100) / 100, a start scale from -1.00 to 20.99 shared by the whole
			// burst.
			float startScaleVar = (float)Globals.random.Next((int)((10f - jitterSizeStart / 2) * 100), (int)((10f + jitterSizeStart / 2) * 100)) / 100.0f;
			
			float jitterSizeEnd = 0;
			// Both bounds equal 570, so the end scale is 5.7.
			float endScaleVar = (float)Globals.random.Next((int)((5.7f - jitterSizeEnd / 2)* 100), (int)((5.7f + jitterSizeEnd / 2)* 100)) / 100.0f;
			
			var startColor = new Vector4 (0.12f, 0.25f, 0.76f, 1.0f);
			var startColorVar = new Vector4 (0.3f, 0.38f, 0.58f, 0.0f);
			var endColor = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
			var endColorVar = new Vector4 (0.38f, 0.46f, 0.34f, 0.14f);
			
			AddParticlesBurstRemoveTile(count, spawn, Vector2.UnitY * 1.5f,  
			startColor, startColorVar, endColor, endColorVar, 6, startScaleVar, endScaleVar, ParticleType.Default);
        }
		
		public void RemoveMultiplierTileEffect(Vector2 spawnPos, LetterNodeType type)
        {
			// spawn effects
			Vector2 spawn = spawnPos + Vector2.UnitX * -8f;
			int count = 100;
			
			float jitterSizeStart = 16f;
			// Gives Next(200, 1800) / 100, a start scale from 2.00 to 17.99.
			float startScaleVar = (float)Globals.random.Next((int)((10f - jitterSizeStart / 2) * 100), (int)((10f + jitterSizeStart / 2) * 100)) / 100.0f;
			
			float jitterSizeEnd = 0;
			float endScaleVar = (float)Globals.random.Next((int)((5.7f - jitterSizeEnd / 2)* 100), (int)((5.7f + jitterSizeEnd / 2)* 100)) / 100.0f;
			
			var startColor = new Vector4 (0.76f, 0.25f, 0.12f, 1.0f);
			var startColorVar = new Vector4 (0.3f, 0.38f, 0.58f, 0.0f);
			var endColor = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
			var endColorVar = new Vector4 (0.38f, 0.46f, 0.34f, 0.14f);
			
			AddParticlesBurstRemoveTile(count, spawn, Vector2.UnitY * 1.5f,  
			startColor, startColorVar, endColor, endColorVar, 8, startScaleVar, endScaleVar, ParticleType.Default);
        }
		
		
		/// <summary>
		/// The jitter value scales one random vector for the position offset and a separate one for
		/// the velocity offset; with the default 0, every particle spawns identically.
		/// </summary>
		public void AddParticlesBurst(int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			for(int i = 0; i < count; i++)
			{
				Vector2 spawn_position = position + Globals.random.NextVector2() * jitter;
				Vector2 spawn_velocity = velocity + Globals.random.NextVector2() * jitter;
				AddParticle(spawn_position, spawn_velocity, color, scale_multiplier);
			}
		}
		
		// skew spawning so it looks more waterflow alike
		public void AddParticlesBurstRemoveTile(int count, Vector2 position, Vector2 velocity, Vector4 startColor, Vector4 startColorVar, 
			Vector4 endColor, Vector4 endColorVar, float jitter = 0.0f, float startScale = 1.0f, float endScale = 1.0f, ParticleType type = ParticleType.Default)
		{
			// Spreads position and velocity the same way as AddParticlesBurst, but passes color
			// ranges and start and end scales to AddParticleBurst.
			for(int i = 0; i < count; i++)
			{
				Vector2 spawn_position = position + Globals.random.NextVector2() * jitter;
				Vector2 spawn_velocity = velocity + Globals.random.NextVector2() * jitter;
				AddParticleBurst(spawn_position, spawn_velocity, startColor, startColorVar, endColor, endColorVar, startScale, endScale, type);
			}
		}
		
		public void AddParticleBurst(Vector2 position, Vector2 velocity, Vector4 startColor, Vector4 startColorVar, Vector4 endColor, Vector4 endColorVar, 
            float startScale, float endScale, ParticleType type)
		{
			// Full pool: the particle is dropped without any signal.
			if(ActiveParticles >= Particles.Count)
				return;
			
			Particle p = Particles[ActiveParticles];
			
			p.type = type;
			
			p.position = position;
			p.velocity = velocity;
			p.friction = Vector2.One;
			// Unrandomized color that only lasts until the first Tick recomputes color from
			// startColor and endColor.
			p.color = startColor;
			p.startColorVar = startColorVar;
			
			float r = startColor.R;
			float g = startColor.G;
			float b = startColor.B;
			float a = startColor.A;
			
			// Only a component with positive variance is randomized, within roughly [base - var/2,
			// base + var/2) in 0.01 steps. For alpha 1.0 with variance 0.5 this is Next(75, 125) /
			// 100, so 0.75 to 1.24.
			if(startColorVar.R > 0)
			{
				r = (float)Globals.random.Next((int)((startColor.R - startColorVar.R / 2) * 100), (int)((startColor.R + startColorVar.R / 2) * 100)) / 100f;
			} if(startColorVar.G > 0)
			{
				g = (float)Globals.random.Next((int)((startColor.G - startColorVar.G / 2) * 100), (int)((startColor.G + startColorVar.G / 2) * 100)) / 100f;
			} if(startColorVar.B > 0)
			{
				b = (float)Globals.random.Next((int)((startColor.B - startColorVar.B / 2) * 100), (int)((startColor.B + startColorVar.B / 2) * 100)) / 100f;
			} if(startColorVar.A > 0)
			{
				a = (float)Globals.random.Next((int)((startColor.A - startColorVar.A / 2) * 100), (int)((startColor.A + startColorVar.A / 2) * 100)) / 100f;
			}
			// randomize it with color different variance: looks like it would help to skew a waterflow
			p.startColor = new Vector4(r,g,b,a);
			r = endColor.R;
			g = endColor.G;
			b = endColor.B;
			a = endColor.A;
			if(endColorVar.R > 0)
			{
				r = (float)Globals.random.Next((int)((endColor.R - endColorVar.R / 2) * 100), (int)((endColor.R + endColorVar.R / 2) * 100)) / 100f;
			} if(endColorVar.G > 0)
			{
				g = (float)Globals.random.Next((int)((endColor.G - endColorVar.G / 2) * 100), (int)((endColor.G + endColorVar.G / 2) * 100)) / 100f;
			} if(endColorVar.B > 0)
			{
				b = (float)Globals.random.Next((int)((endColor.B - endColorVar.B / 2) * 100), (int)((endColor.B + endColorVar.B / 2) * 100)) / 100f;
			} if(endColorVar.A > 0)
			{
				a = (float)Globals.random.Next((int)((endColor.A - endColorVar.A / 2) * 100), (int)((endColor.A + endColorVar.A / 2) * 100)) / 100f;
			}
			// randomize it with color different variance: looks like it would help to skew a waterflow
			
			p.endColor = new Vector4(r,g,b,a);
			
			p.time = 0;
			// Fixed lifetime, shortened further by the density factor in Tick.
			p.lifetime = 1.5f;
			p.size = Vector2.One * startScale;
			p.size_delta = new Vector2 (-0.75f, -0.75f);
            p.startScale = startScale;
            p.endScale = endScale;
			p.gravity = 0.75f;
			
			// Claims the slot only after every field is written.
			++ActiveParticles;
		}
		
		public void AddParticlesCone(int count, Vector2 position, Vector2 velocity, Vector4 color, float spread, float scale_multiplier = 1.0f)
		{
			for(int i = 0; i < count; i++)
			{
				// Spawns at a random point along the velocity vector from the given position.
				Vector2 spawn_position = position + velocity * Globals.random.NextFloat();
				// Adds a rotated copy of velocity, with the angle scaled by spread and offset by
				// half the spread, so the cone is not centered on velocity.
				Vector2 spawn_velocity = velocity + velocity.Rotate(Globals.random.NextSignedFloat() * spread + spread * 0.5f);
				AddParticle(spawn_position, spawn_velocity, color, scale_multiplier);
			}
		}
		
		public void AddParticle(Vector2 position, Vector2 velocity, Vector4 color, float scale_multiplier)
		{
			if(ActiveParticles >= Particles.Count)
				return;
			
			Particle p = Particles[ActiveParticles];
			
			p.position = position;
			p.velocity = velocity;
			p.friction = Vector2.One;
			p.color = color;
			p.time = 0;
			p.lifetime = 1.5f;
			// The base size is 12 units, so a multiplier of 0.5 gives 6; scale is fixed because
			// startScale equals endScale.
			p.size = Vector2.One * 12 * scale_multiplier;
			p.startColor = p.endColor = color;
			p.startScale = p.endScale = p.size.X;
			p.size_delta = new Vector2 (-0.75f, -0.75f);
			p.gravity = 0.75f;
			
			++ActiveParticles;
		}
		
		/// <summary>
		/// Shorter-lived (1 s), smaller (8 units) particle whose negative gravity makes it drift
		/// slowly upward instead of falling.
		/// </summary>
		public void AddParticleWater(Vector2 position, Vector2 velocity, Vector4 color, float scale_multiplier)
		{
			if(ActiveParticles >= Particles.Count)
				return;
			
			Particle p = Particles[ActiveParticles];
			
			p.position = position;
			p.velocity = velocity;
			p.friction = Vector2.One;
			p.color = color;
			p.time = 0;
			p.lifetime = 1.0f;
			p.size = Vector2.One * 8 * scale_multiplier;
			p.startColor = p.endColor = color;
			p.startScale = p.endScale = p.size.X;
			p.size_delta = new Vector2 (-0.1f, -0.1f);
			p.gravity = -0.025f;
			
			++ActiveParticles;
		}
	}
}
