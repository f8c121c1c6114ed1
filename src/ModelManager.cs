/*
 * Holds every gameplay object list for a level (shootable models, their tethers, room furniture
 * and decorations, player and enemy bullets, missiles, asteroid fragments and power-ups) and runs
 * their per-frame movement, collisions and drawing. LoadContent loads all meshes and must run
 * before ResetEnemies, which rebuilds the level from them. Update calls ResetEnemies again, after
 * raising the level, once the models list empties. Each Update tests these objects against the two
 * player ships held by the shared game object and writes damage, score, velocity, shield and
 * game-state changes straight into it. Shooting a model can drop a power-up and, for named models,
 * trigger a named effect through ApplyPowerUp.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alvivia
{
    /// <summary>
    /// A game component whose Initialize only defers to the base. LoadContent and Draw are not
    /// overrides, so they run only when called directly; Update runs through the component loop.
    /// </summary>
    public class ModelManager : GameComponent
    {
        /// <summary>
        /// Shootable targets. Emptying this list is what ends a level in Update. In the normal
        /// layout its first entries line up one-for-one with tethers; in level 6 it holds MassEnemy
        /// objects that EnforceGravity walks over.
        /// </summary>
        List<BasicModel> models = new List<BasicModel>();
        /// <summary>
        /// Drawn only while the room exists and never tested for collisions here.
        /// </summary>
        List<BasicModel> decorations = new List<BasicModel>();
        /// <summary>
        /// Obstacles answered by CheckFurnitureCollision and drawn only while the room exists;
        /// shots never test against them.
        /// </summary>
        List<Furniture> furniture = new List<Furniture>();
        /// <summary>
        /// String meshes placed at each tethered model's spawn point. Index j belongs to models[j],
        /// so the shot loop removes both at the same index.
        /// </summary>
        List<BasicModel> tethers = new List<BasicModel>();
        /// <summary>
        /// Each power-up expires powerUpLifeSpan ms after its bornTime unless a ship picks it up
        /// first.
        /// </summary>
        List<PowerUp> powerUps = new List<PowerUp>();
        /// <summary>
        /// How many may be live at once depends on the level; see AddMissile.
        /// </summary>
        List<Missile> missiles = new List<Missile>();
        /// <summary>
        /// Fragments spawned by ApplyPowerUp when certain named models are shot; each carries its
        /// own lifeSpan.
        /// </summary>
        List<ProjectileEnemy> asteroids = new List<ProjectileEnemy>();
        /// <summary>
        /// Lifetimes in milliseconds of game time, compared with each object's bornTime.
        /// ResetBulletTime can stretch a shot's life past bulletLifeSpan.
        /// </summary>
        public Double bulletLifeSpan = 2000;
        public Double powerUpLifeSpan = 10000;
        public Double missileLifeSpan = 10000;
        /// <summary>
        /// One-shot request: Update clears it and applies the Clock effect on the next frame.
        /// </summary>
        public bool stopClock = false;

        /// <summary>
        /// Shared by ApplyPowerUp and DropPowerUp; ResetEnemies makes its own Random instead.
        /// </summary>
        static Random random = new Random();
        /// <summary>
        /// Meshes loaded once in LoadContent and handed to every object built from them, so objects
        /// sharing a mesh share one loaded Model.
        /// </summary>
        Model speedPowerUpModel, healthPowerUpModel, ammoPowerUpModel, shieldPowerUpModel,hourglassPowerUpModel, largeAsteroidModel,largeAsteroid2Model, largeAsteroid3Model, missileModel;
        Model bulletModel;
        Model enemyBulletModel;
        Model asteroidModel;
        Model stringModel, paperPlaneModel, doorknobModel, blindsModel, hanggliderModel, spaceShuttleModel, tric3Model, spinosaur2Model, stegosaurusModel, bbModel;
        Model trashcanModel, tvModel, clockModel, guitarModel, ampModel, dresserModel, nsModel, deskModel, chairModel, ns2Model, bedModel, earthModel, moonModel, jupiterModel, stealthModel, plane1Model, plane2Model;
        /// <summary>
        /// Player and enemy bullets together. Both AddBullet overloads refuse a new shot once 30
        /// are live, so enemy fire and player fire compete for the same slots.
        /// </summary>
        List<Bullet> shots = new List<Bullet>();
        /// <summary>
        /// Game time in ms of the last model contact with each player; Update ignores model contact
        /// for that player for the next 1000 ms.
        /// </summary>
        public Double modelsLastCollisionWithOne;
        public Double modelsLastCollisionWithTwo;
        /// <summary>
        /// Time of the last missile launch by any model; spaces launches at least 1000 ms apart
        /// across all models together.
        /// </summary>
        public Double lastMissileTime;

        /// <summary>
        /// Typed reference kept because this code reads players, controllers, particles, state and
        /// level fields that the base Game type lacks.
        /// </summary>
        Game1 game;



        /// <summary>
        /// Only stores the game; no content is loaded until LoadContent is called.
        /// </summary>
        public ModelManager(Game1 game)
            : base(game)
        {
            this.game = game;
        }


        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Must run before any ResetEnemies or Draw call, because building enemies and drawing both
        /// use these fields. Asset names are relative to the content root, and Content.Load throws
        /// if one is missing. Ends by building the current level.
        /// </summary>
        public void LoadContent()
        {
            bulletModel = Game.Content.Load<Model>("models\\b");
            missileModel = Game.Content.Load<Model>("models\\missile");
            speedPowerUpModel = Game.Content.Load<Model>("models\\speed");
            healthPowerUpModel = Game.Content.Load<Model>("models\\health");
            ammoPowerUpModel = Game.Content.Load<Model>("models\\ammo");
            shieldPowerUpModel = Game.Content.Load<Model>("models\\shield");
            hourglassPowerUpModel = Game.Content.Load<Model>("models\\hourglass");
            enemyBulletModel = Game.Content.Load<Model>("models\\enemyBullet");
            stealthModel = Game.Content.Load<Model>("models\\stealth");
            stringModel = Game.Content.Load<Model>("models\\string");
            paperPlaneModel = Game.Content.Load<Model>("models\\paperplane");
            blindsModel = Game.Content.Load<Model>("models\\blinds");
            doorknobModel = Game.Content.Load<Model>("models\\doorknob");
            hanggliderModel = Game.Content.Load<Model>("models\\hangglider");
            spaceShuttleModel = Game.Content.Load<Model>("models\\spaceshuttle");
            tric3Model = Game.Content.Load<Model>("models\\tric3");
            spinosaur2Model = Game.Content.Load<Model>("models\\spinosaur2");
            stegosaurusModel = Game.Content.Load<Model>("models\\stegosaurus");
            bbModel = Game.Content.Load<Model>("models\\bb");
            trashcanModel = Game.Content.Load<Model>("models\\trashcan");
            tvModel = Game.Content.Load<Model>("models\\tv");
            clockModel = Game.Content.Load<Model>("models\\clock");
            guitarModel = Game.Content.Load<Model>("models\\guitar");
            ampModel = Game.Content.Load<Model>("models\\amp");
            dresserModel = Game.Content.Load<Model>("models\\dresser");
            nsModel = Game.Content.Load<Model>("models\\ns");
            deskModel = Game.Content.Load<Model>("models\\desk");
            chairModel = Game.Content.Load<Model>("models\\chair");
            ns2Model = Game.Content.Load<Model>("models\\ns2");
            bedModel = Game.Content.Load<Model>("models\\bed");
            earthModel = Game.Content.Load<Model>("models\\earth");
            moonModel = Game.Content.Load<Model>("models\\moon");
            asteroidModel = Game.Content.Load<Model>("models\\asteroid");
            largeAsteroidModel = Game.Content.Load<Model>("models\\largeAsteroid");
            largeAsteroid2Model = Game.Content.Load<Model>("models\\largeAsteroid2");
            largeAsteroid3Model = Game.Content.Load<Model>("models\\largeAsteroid3");
            jupiterModel = Game.Content.Load<Model>("models\\jupiter");
            plane1Model = Game.Content.Load<Model>("models\\plane1");
            plane2Model = Game.Content.Load<Model>("models\\plane2");
            // Builds the layout from whatever Game1.level and game.roomExists hold at this moment.
            ResetEnemies();
        }
        /// <summary>
        /// Sums the pull of every other model on one MassEnemy and returns it; the caller decides
        /// how to apply it. Each model's position is read from the translation of its world matrix,
        /// not from a position field. Far models pull along the unit direction toward them; near
        /// ones push away and also hand their velocity to the mass.
        /// </summary>
        public Vector3 EnforceGravity(MassEnemy massEnemy) {
            Vector3 gravityVector = new Vector3(0,0,0);
            Vector3 massPos;
            for (int i = 0; i < models.Count; i++)
            {
                // Skips the mass itself by reference, so it never contributes to its own pull.
                if (models[i] != massEnemy)
                {
                   
                    Vector3 scaleT;
                    Quaternion rotationT;
                    Vector3 translationT;
                    models[i].world.Decompose(out scaleT, out rotationT, out translationT);
                    // Squared distance despite the name, so the threshold of 10 below means a real
                    // distance under about 3.16 units.
                    Double distance = Vector3.DistanceSquared(translationT, massEnemy.position);
                    // A set massEnemy.flagged forces the push branch for the first model checked;
                    // that branch clears it, so later models fall back to the distance test alone.
                    if (distance < 10 || massEnemy.flagged) {
                        massPos = translationT-massEnemy.position;
                        // Close models push the mass away instead of pulling it. Dividing by half
                        // the squared distance makes close neighbours dominate. For example, an
                        // offset of (2,0,0) gives a squared distance of 4, which adds (-1,0,0).
                        gravityVector += (-1) * massPos / ((float)distance/2);
                        massPos.Normalize();
                        // Marks the neighbour too, so its own gravity step sees the contact.
                        models[i].flagged = true;
                        // When several models are close, the last one checked wins and its
                        // velocity is the one the mass keeps.
                        massEnemy.velocityVector = models[i].velocityVector;
                        
                        massEnemy.flagged = false;
                    } else { 
                        massPos = translationT-massEnemy.position;
                        massPos.Normalize();
                        // Pull falls off with the square of distance: a model 4 units away along X
                        // has squared distance 16, so it adds 2 * (1,0,0) / 16 = (0.125,0,0).
                        gravityVector += 2*(massPos / (float)(distance));
                    }


                }

            }
            return gravityVector;
        }






        /// <summary>
        /// Runs once per frame in a fixed order: level advance, queued clock and enemy bullet,
        /// then, only in PLAY, model contact and movement, followed by missiles, asteroids,
        /// power-ups and shots in every state. All lifetime tests use total game time in
        /// milliseconds.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // An empty models list ends the level. The level is raised and roomExists set before
            // ResetEnemies runs, because ResetEnemies reads both: levels up to 4 keep the room, 5
            // and above do not, and level 6 builds the asteroid field.
            if (models.Count < 1)
            {
                // Records when the pause began so the game can time the NEXTLEVEL state from it.
                game.nextLevelPauseTime = gameTime.TotalGameTime.TotalMilliseconds;
                game.ChangeGameState(Game1.GameState.NEXTLEVEL);
                
                // level is static on Game1, so every reader shares this one counter.
                Game1.level++;
                if (Game1.level > 4)
                {
                    game.roomExists = false;
                }
                else { game.roomExists = true; }
                ResetEnemies();
                // Speeds the planes by one unit per level until planeSpeed is -3 or lower, then by
                // half a unit: from -2 it goes to -3, then -3.5, then -4.
                if(Game1.planeSpeed > -3) {
                    Game1.planeSpeed--;
                }else Game1.planeSpeed-=.5f;
                
            }
            Double currentTime = gameTime.TotalGameTime.TotalMilliseconds;
            // Handled here rather than where the flag is set because ApplyPowerUp needs the
            // current GameTime.
            if (stopClock)
            {
                stopClock = false;
                ApplyPowerUp("Clock", gameTime, Matrix.Identity);
            }
            // The game queues one enemy bullet at a time. It fires only once more than 300 ms have
            // passed since the last enemy bullet; until then the queue stays set and is retried
            // each frame.
            if (game.enemyBulletQued && currentTime > game.enemyBulletBornTime + 300) {
                game.enemyBulletQued = false;
                // This overload tags the shot with PlayerIndex.Four, which the shot loop treats as
                // enemy fire.
                AddBullet(currentTime, Matrix.CreateTranslation(game.enemyBulletOrigin), game.enemyBulletDirection);
                game.enemyBulletBornTime = currentTime;
            }
            // Model contact, gravity and movement advance only in PLAY; other states such as
            // FREEZE still run the missile, asteroid, power-up and shot loops below.
            if (game.currentGameState == Game1.GameState.PLAY) { 
                // For 1000 ms after a hit, player one is immune to model contact. UpdateGravity
                // sits inside this gate, so it also pauses for every model during that window.
                if (modelsLastCollisionWithOne + 1000 < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    for (var i = 0; i < models.Count; i++)
                    {
                        models[i].UpdateGravity();
                        if (models[i].CollidesWith(game.model1.getWorld(), 2))
                        {
                            // Pushes the ship a quarter unit away from the model's centre and sets
                            // its velocity to twice the unit direction, so velVector has length 2
                            // and an unshielded hit adds 2 / 10 = 0.2 damage.
                            Vector3 massPos = game.controller1.playerPosition - models[i].position;
                            massPos.Normalize();
                            game.controller1.playerPosition += massPos / 4;
                            game.controller1.velVector = 2 * massPos;
                            // The loop does not break, so every model touching the ship this frame
                            // still hits it, each writing the same cooldown stamp.
                            modelsLastCollisionWithOne = gameTime.TotalGameTime.TotalMilliseconds;
                            game.explosionParticles.AddParticle(game.controller1.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller1.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller1.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller1.playerPosition, new Vector3(0, 0, 0));
                            game.PlayCue("Explosions");
                            game.Rumble(game.PlayerOne);
                            // A shield absorbs exactly one hit and is then dropped; the push and
                            // rumble happen either way.
                            if (game.model1.shielded)
                            {
                                game.model1.shielded = false;
                            }
                            else
                            {
                                game.controller1.playerDamage += game.controller1.velVector.Length() / 10; 
                            }
                        }
                    }
                }
                // Same contact handling for player two against the ship from game.model2, with its
                // own 1000 ms cooldown and no UpdateGravity call.
                if (modelsLastCollisionWithTwo + 1000 < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    for (var i = 0; i < models.Count; i++)
                    {
                        if (models[i].CollidesWith(game.model2.getWorld(), 2))
                        {
                            Vector3 massPos = game.controller2.playerPosition - models[i].position;
                            massPos.Normalize();
                            game.controller2.playerPosition += massPos / 4;
                            game.controller2.velVector = 2 * massPos;
                            modelsLastCollisionWithTwo = gameTime.TotalGameTime.TotalMilliseconds;
                            game.explosionParticles.AddParticle(game.controller2.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller2.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller2.playerPosition, new Vector3(0, 0, 0));
                            game.explosionParticles.AddParticle(game.controller2.playerPosition, new Vector3(0, 0, 0));
                            game.PlayCue("Explosions");
                            game.Rumble(game.PlayerTwo);
                            if (game.model2.shielded)
                            {
                                game.model2.shielded = false;
                            }
                            else
                            {
                                game.controller2.playerDamage += game.controller2.velVector.Length() / 10;
                            }
                        }
                    }
                }
                for (var i = 0; i < models.Count; i++)
                {
                   
                    
                    // Moves every model after the contact tests, so those tests used last frame's
                    // positions.
                    models[i].Update();
                    // The && short-circuits, so FireMissile is asked only once the shared 1000 ms
                    // gap has passed. lastMissileTime is stamped even when AddMissile's level cap
                    // refuses the launch, so the gap restarts anyway.
                    if ((currentTime - lastMissileTime > 1000) && models[i].FireMissile())
                    {
                        AddMissile(gameTime.TotalGameTime.TotalMilliseconds, models[i].GetWorld(), Quaternion.Identity);
                        lastMissileTime = currentTime;
                    }
                }
            }
            // Update runs first, so the expiry and hit tests see the missile's new position. Every
            // removal ends with break, so at most one missile is removed per frame and those after
            // it skip Update until the next frame.
            for (var i = 0; i < missiles.Count; i++)
            {
                missiles[i].Update();
               
                // An exploding flag or age past missileLifeSpan both end in a blast that damages
                // no one.
                if ((missiles[i].exploding)|| (gameTime.TotalGameTime.TotalMilliseconds - missiles[i].bornTime > missileLifeSpan))
                {
                    // Position taken before RemoveAt so the blast appears where the missile was.
                    Vector3 worldPos = missiles[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    missiles.RemoveAt(i);
                    i--;
                    break;
                }
                else if (missiles[i].CollidesWith(game.model1.getWorld(), 1f))
                {
                    Vector3 worldPos = missiles[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    game.Rumble(game.PlayerOne);
                    missiles.RemoveAt(i);
                    if (game.model1.shielded)
                    {
                        game.model1.shielded = false;
                    }
                    else
                    {
                        game.controller1.playerDamage += 1;
                    }
                    i--;
                    break;
                }
                else if (game.twoPlayer && missiles[i].CollidesWith(game.model2.getWorld(), 1f))
                {
                    Vector3 worldPos = missiles[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    game.Rumble(game.PlayerTwo);
                    missiles.RemoveAt(i);
                    if (game.model2.shielded)
                    {
                        game.model2.shielded = false;
                    }
                    else
                    {
                        game.controller2.playerDamage += 1;
                    }
                    i--;
                    break;
                }
            }

            // Same pattern as missiles: move, then expire or hit one ship, with at most one
            // removal per frame.
            for (var i = 0; i < asteroids.Count; i++)
            {


                asteroids[i].Update();

                // Each asteroid is compared with its own lifeSpan rather than a shared field.
                if (gameTime.TotalGameTime.TotalMilliseconds - asteroids[i].bornTime > asteroids[i].lifeSpan)
                {
                    Vector3 worldPos = asteroids[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    asteroids.RemoveAt(i);
                    i--;
                    break;
                }
                else if (asteroids[i].CollidesWith(game.model1.getWorld(), 1f))
                {
                    Vector3 worldPos = asteroids[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    game.Rumble(game.PlayerOne);
                    asteroids.RemoveAt(i);
                    if (game.model1.shielded)
                    {
                        game.model1.shielded = false;
                    }
                    else
                    {
                        game.controller1.playerDamage += 1;
                    }
                    i--;
                    break;
                }
                else if (game.twoPlayer && asteroids[i].CollidesWith(game.model2.getWorld(), 1f))
                {
                    Vector3 worldPos = asteroids[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.PlayCue("Explosions");
                    game.Rumble(game.PlayerTwo);
                    asteroids.RemoveAt(i);
                    if (game.model2.shielded)
                    {
                        game.model2.shielded = false;
                    }
                    else
                    {
                        game.controller2.playerDamage += 1;
                    }
                    i--;
                    break;
                }
            }
            // Expired power-ups vanish with particles but no sound, and the loop continues after
            // stepping i back. A pickup ends the loop for this frame.
            for (var i = 0; i < powerUps.Count; i++)
            {
                if (gameTime.TotalGameTime.TotalMilliseconds - powerUps[i].bornTime > powerUpLifeSpan)
                {
                    Vector3 worldPos = powerUps[i].GetWorld().Translation;
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                    powerUps.RemoveAt(i);
                    i--;
                }else {
                    powerUps[i].Update();

                    // Pickup radius is 4, wider than the hit radii used elsewhere. Player one is
                    // tested first, so when both ships touch the same power-up player one gets it.
                    if (powerUps[i].CollidesWith(game.model1.getWorld(), 4))
                    {

                        // Apply receives the collecting player's controller and ship, so the
                        // effect lands on whoever touched it.
                        powerUps[i].Apply(game.controller1, game.model1);
                        powerUps.RemoveAt(i);
                        i--;
                        break;
                    }
                    if (game.twoPlayer)
                    {
                        if (powerUps[i].CollidesWith(game.model2.getWorld(), 4))
                        {

                            powerUps[i].Apply(game.controller2, game.model2);
                            powerUps.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
            }
            // Each live bullet moves, then is tested first against asteroids, then against models
            // and ships. Removing a shot steps i back so the next shot is not skipped, and the
            // inner scans stop with break after any hit.
            for (var i = 0; i < shots.Count; i++)
            {
                // Shots older than bulletLifeSpan are dropped before they move.
                if (gameTime.TotalGameTime.TotalMilliseconds - shots[i].bornTime > bulletLifeSpan)
                {
                    shots.RemoveAt(i);
                }
                else
                {
                    shots[i].Update();
                    for (var j = 0; j < asteroids.Count; j++)
                    {
                        // Enemy bullets (owner Four) pass through asteroids. Any owner that is not
                        // PlayerOne is credited to the second score slot.
                        if (shots[i].owner != PlayerIndex.Four && shots[i].CollidesWith(asteroids[j].GetWorld(), asteroids[j].scale))
                        {
                            if (shots[i].owner == game.PlayerOne) {
                                game.playerScore[0] += asteroids[j].getValue();
                            }else {
                                game.playerScore[1] += asteroids[j].getValue();
                            }
                            Vector3 worldPos = asteroids[j].GetWorld().Translation;
                            // Asteroid index j is not stepped back; the break below ends the
                            // asteroid scan for this shot instead.
                            asteroids.RemoveAt(j);
                            for (var k = 0; k < 10; k++)
                            {
                                game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                            }
                            // Stepping i back can take it to -1 when the first shot is removed;
                            // the i > -1 test below keeps the model scan from indexing with it.
                            if (shots.Count > 0)
                            {
                                shots.RemoveAt(i);
                                i--;
                            }
                            game.PlayCue("Explosions");

                            break;
                        }
                    }
                    // Skipped once no shots remain, since the asteroid hit may have removed the
                    // last one.
                    if (shots.Count > 0)
                    {
                        for (var j = 0; j < models.Count; j++)
                        {
                            // Guards against i having been stepped to -1 by the asteroid hit
                            // above.
                            if (i > -1)
                            {
                                // Only player shots can destroy models; enemy bullets fall through
                                // to the ship tests.
                                if (shots[i].owner != PlayerIndex.Four && shots[i].CollidesWith(models[j].GetWorld(), models[j].scale))
                                {
                                    Vector3 worldPos = models[j].GetWorld().Translation;
                                    for (var k = 0; k < 10; k++)
                                    {
                                        game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                                    }
                                    if (shots[i].owner == game.PlayerOne)
                                    {
                                        game.playerScore[0] += models[j].getValue();
                                        // Each kill speeds the shooter's fire and turning while
                                        // fireDelay stays above 300 and turnSpeed below 3.6. With
                                        // twoPlayerMod at 1, a fireDelay of 500 becomes 490 and a
                                        // turnSpeed of 2 becomes 2.05; a larger twoPlayerMod
                                        // shrinks both steps. gameSpeed grows 1.5% per kill with
                                        // no limit.
                                        if (game.controller1.fireDelay > 300 && game.controller1.turnSpeed < 3.6)
                                        {
                                            game.controller1.fireDelay *= (1 - .02f/game.twoPlayerMod);
                                            game.controller1.turnSpeed *= (1 + .025f/game.twoPlayerMod);
                                        }
                                        game.controller1.gameSpeed *= 1.015f;
                                    }
                                    else
                                    {
                                        game.playerScore[1] += models[j].getValue();
                                        if (game.controller2.fireDelay > 300 && game.controller2.turnSpeed < 3.6)
                                        {
                                            game.controller2.fireDelay *= (1 - .02f / game.twoPlayerMod);
                                            game.controller2.turnSpeed *= (1 + .025f / game.twoPlayerMod);
                                        }
                                        game.controller2.gameSpeed *= 1.015f;
                                    }
                                    // Uses the model's world before removal, so any drop appears
                                    // where the model was.
                                    DropPowerUp(models[j].GetWorld(), gameTime.TotalGameTime.TotalMilliseconds);
                                    // Named models trigger their effect. Each tethered model sits
                                    // at its tether's index, ahead of the untethered ones, so
                                    // removing the tether at the same index keeps the lists aligned.
                                    if (models[j].name != "")
                                    {
                                        ApplyPowerUp(models[j].name, gameTime, models[j].GetWorld());
                                    }
                                    models.RemoveAt(j);
                                    if (tethers.Count > j) { tethers.RemoveAt(j); }
                                    if (j > 0) { j--; }
                                    if (shots.Count > 0)
                                    {
                                        shots.RemoveAt(i);
                                        if (i > 0) { i--; }
                                    }
                                    game.PlayCue("Explosions");

                                    break;
                                }
                                else if (shots[i].CollidesWith(game.model1.getWorld(),2f))
                                {
                                   
                                    if (shots[i].owner == PlayerIndex.Four)
                                    {
                                        for (var k = 0; k < 1; k++)
                                        {
                                            Vector3 worldPos = game.model1.getWorld().Translation;
                                            game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                                        }
                                        // Knocks the ship along the bullet's direction vector,
                                        // replacing its velocity.
                                        game.controller1.velVector = new Vector3(shots[i].direction.X, shots[i].direction.Y, shots[i].direction.Z);

                                        // Removed before the damage step; i steps back only when
                                        // above 0, so the index never goes negative here.
                                        shots.RemoveAt(i);
                                        if (i > 0) { i--; }
                                        if (game.model1.shielded)
                                        {
                                            game.model1.shielded = false;
                                        }
                                        else
                                        {
                                            game.controller1.playerDamage += 1;
                                        }
                                        game.PlayCue("Explosions");
                                        game.Rumble(game.PlayerOne);
                                        
                                        game.explosionParticles.AddParticle(game.controller1.playerPosition, new Vector3(0, 0, 0));

                                        break;
                                    }
                                    break;
                                }
                                else if (game.twoPlayer && shots[i].CollidesWith(game.model2.getWorld(), 2f))
                                {
                                   
                                    if (shots[i].owner == PlayerIndex.Four)
                                    {
                                        for (var k = 0; k < 1; k++)
                                        {
                                            Vector3 worldPos = game.model2.getWorld().Translation;
                                            game.explosionParticles.AddParticle(worldPos, new Vector3(0, 0, 0));
                                        }
                                        // Player two's knock-back flips the X component of the
                                        // bullet's direction, unlike player one's.
                                        game.controller2.velVector = new Vector3(-shots[i].direction.X, shots[i].direction.Y, shots[i].direction.Z);
                                        if (shots.Count > 0) { shots.RemoveAt(i); if (i > 0) { i--; } }

                                        if (game.model2.shielded)
                                        {
                                            game.model2.shielded = false;
                                        }
                                        else
                                        {
                                            game.controller2.playerDamage += 1;
                                        }
                                        game.PlayCue("Explosions");
                                        game.Rumble(game.PlayerTwo);
                                        game.explosionParticles.AddParticle(game.controller2.playerPosition, new Vector3(0, 0, 0));

                                        break;
                                    }
                                    break;
                                }
                            }

                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Pushes every live shot's birth time 5000 ms later, so with bulletLifeSpan at 2000 a shot
        /// lasts 7000 ms from when it was fired. Calling it again adds another 5000 ms.
        /// </summary>
        public void ResetBulletTime(GameTime gametime)
        {
            for (var i = 0; i < shots.Count; i++)
            {
                shots[i].bornTime += 5000;
            }
        }
        /// <summary>
        /// Not an override, so it runs only when called with a camera. Active objects always draw;
        /// decorations, furniture and tethers draw only while roomExists is true, though furniture
        /// and tethers stay in their lists either way.
        /// </summary>
        public void Draw(GameTime gameTime, Camera camera)
        {
            foreach (BasicModel model in models)
            {
                model.Draw(camera);
            }
            foreach (BasicModel model in shots)
            {
                model.Draw(camera);
            }
            foreach (BasicModel model in missiles)
            {
                model.Draw(camera);
            }
            foreach (BasicModel model in powerUps)
            {
                model.Draw(camera);
            }
            foreach (BasicModel model in asteroids)
            {
                model.Draw(camera);
            }
            if (game.roomExists)
            {
                foreach (BasicModel model in decorations)
                {
                    model.Draw(camera);
                }
                foreach (BasicModel f in furniture)
                {
                    f.Draw(camera);
                }
                foreach (BasicModel f in tethers)
                {
                    f.Draw(camera);
                }
            }
        }
              
        /// <summary>
        /// Empties the models, asteroids, shots, furniture, tethers, powerUps and missiles lists,
        /// then rebuilds from Game1.level and game.roomExists. Any level but 6 gets 15 tethered
        /// enemies at random spots, plus, with the room, 9 fixed room enemies, 7 furniture pieces
        /// and 2 door knobs. Level 6 gets 16 MassEnemy asteroids and no tethers.
        /// </summary>
        public void ResetEnemies()
        {
            Random rand = new Random();
            Vector3 pos; 
            // Size of each repeated group; jupiter always gets a single entry instead.
            int numEnemies = 2; 
            while (models.Count > 0)
            {
                models.RemoveAt(0);
            }
            while (asteroids.Count > 0)
            {
                asteroids.RemoveAt(0);
            }
            while (shots.Count > 0)
            {
                shots.RemoveAt(0);
            }
            while (furniture.Count > 0)
            {
                furniture.RemoveAt(0);
            }
            while (tethers.Count > 0)
            {
                tethers.RemoveAt(0);
            }
            while (powerUps.Count > 0)
            {
                powerUps.RemoveAt(0);
            }
            while (missiles.Count > 0)
            {
                missiles.RemoveAt(0);
            }
            float modifier = 1f;
 
            // Level 6 is the only level with the asteroid-field layout; every other level, with or
            // without the room, uses the branch below.
            if (Game1.level != 6)
            {
                for (var i = 0; i < numEnemies; i++)
                {
                    // Random spread: x from -21 to just under 28, y from 16.3 to 22.3, z from -21
                    // to 21. The later groups use y from 17.3 to 23.3 and z from -22 to 22.
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 16.3f + 6 * (float)rand.NextDouble(), -21 + 42 * (float)rand.NextDouble()); 
                    models.Add(new FlyingEnemy(stealthModel, Matrix.CreateTranslation(pos), modifier,game));
                    // Each tethered enemy gets its string at the same spawn point and, being added
                    // in the same iteration, at the same list index.
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    models.Add(new FlyingEnemy(hanggliderModel, Matrix.CreateTranslation(pos), modifier,game));
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    models.Add(new FlyingEnemy(plane1Model, Matrix.CreateTranslation(pos), modifier,game));
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble());
                    models.Add(new FlyingEnemy(plane2Model, Matrix.CreateTranslation(pos), 2 * modifier,game));
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    // These names are what ApplyPowerUp matches: earth and jupiter spawn asteroid
                    // fragments when shot outside the room, while moon matches no effect.
                    models.Add(new Enemy("earth", earthModel, Matrix.CreateTranslation(pos), 2 * modifier));
                    models[models.Count - 1].isPlanet = true;
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < 1; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    models.Add(new Enemy("jupiter", jupiterModel, Matrix.CreateTranslation(pos), 3 * modifier));
                    models[models.Count - 1].isPlanet = true;
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    models.Add(new Enemy("moon", moonModel, Matrix.CreateTranslation(pos), modifier));
                    models[models.Count - 1].isPlanet = true;
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                for (var i = 0; i < numEnemies; i++)
                {
                    pos = new Vector3(-21 + 49 * (float)rand.NextDouble(), 17.3f + 6 * (float)rand.NextDouble(), -22 + 44 * (float)rand.NextDouble()); 
                    models.Add(new FlyingEnemy(spaceShuttleModel, Matrix.CreateTranslation(pos), modifier,game));
                    tethers.Add(new BasicModel(stringModel, Matrix.CreateTranslation(pos), 1.0f));
                }
                // Of these nine room enemies, only the Clock and trashcan entries pass a name,
                // which ApplyPowerUp reacts to when they are shot.
                if (game.roomExists)
                {

                    pos = new Vector3(-5.8f, 7.6f, 19.8f); models.Add(new Enemy(tric3Model, Matrix.CreateTranslation(pos), modifier));
                    pos = new Vector3(-4.4f, 8.6f, 21.4f); models.Add(new Enemy(spinosaur2Model, Matrix.CreateTranslation(pos), modifier));
                    pos = new Vector3(-14.4f, 8.1f, 21.4f); models.Add(new Enemy(stegosaurusModel, Matrix.CreateTranslation(pos), modifier));

                    pos = new Vector3(-4f, 7.4f, -18.8f); models.Add(new Enemy("Clock", clockModel, Matrix.CreateTranslation(pos), modifier));
                    pos = new Vector3(-4.6f, 7.4f, 17f); models.Add(new Enemy(bbModel, Matrix.CreateTranslation(pos), modifier));
                    pos = new Vector3(6.6f, 2, -19f); models.Add(new Enemy("trashcan", trashcanModel, Matrix.CreateTranslation(pos), 3 * modifier));
                    pos = new Vector3(26.6f, 14.4f, -4f); models.Add(new Enemy(tvModel, Matrix.CreateTranslation(pos), 1.8f * modifier));
                    pos = new Vector3(27.3f, 6.2f, -19.4f); models.Add(new Enemy(guitarModel, Matrix.CreateTranslation(pos), 3.0f * modifier));
                    pos = new Vector3(22.3f, 2.5f, -19.4f); models.Add(new Enemy(ampModel, Matrix.CreateTranslation(pos), 2.0f * modifier));

                    // Furniture is never shot; it is only used for CheckFurnitureCollision and
                    // drawing. The numbers after the mesh and world are interpreted by Furniture
                    // itself.
                    pos = new Vector3(26.9f, 8.2f, -4f); furniture.Add(new Furniture(dresserModel, Matrix.CreateTranslation(pos), 1.0f, 23.5f, 30f, -10.8f, 2.2f, 12.4f));
                    pos = new Vector3(-4.6f, 4.5f, 19f); furniture.Add(new Furniture(nsModel, Matrix.CreateTranslation(pos), 1.0f, -7.44f, -1.3f, 15.5f, 22f, 7.4f));
                    pos = new Vector3(-14.6f, 4.8f, 19f); furniture.Add(new Furniture(deskModel, Matrix.CreateTranslation(pos), 1.0f, -27.44f, -7.3f, 15.5f, 22f, 7.4f));
                    pos = new Vector3(-12.6f, 3.5f, 17f); furniture.Add(new Furniture(chairModel, Matrix.CreateTranslation(pos), 1.0f, -27.44f, -7.3f, 15.5f, 22f, 7.4f));
                    pos = new Vector3(-4f, 4.5f, -19.2f); furniture.Add(new Furniture(ns2Model, Matrix.CreateTranslation(pos), 1.0f, -7f, -0.8f, -22.2f, -16f, 7.4f));
                    pos = new Vector3(-14.5f, 4.3f, -15f); furniture.Add(new Furniture(bedModel, Matrix.CreateTranslation(pos), 1.0f, -22, -7.35f, -23f, -7.4f, 5.8f));    
                    pos = new Vector3(5.5f, 21.3f, -22f); furniture.Add(new Furniture(blindsModel, Matrix.CreateTranslation(pos), 1.0f, -22, -7.35f, -23f, -7.4f, 5.8f));

                    pos = new Vector3(21.3f, 9.4f, 21.7f); decorations.Add(new Enemy(doorknobModel, Matrix.CreateTranslation(pos), 1.0f));
                    // The second knob is turned a quarter turn about Y before being placed.
                    pos = new Vector3(29.2f, 9.4f, 17.7f); decorations.Add(new Enemy(doorknobModel, Matrix.CreateRotationY((float)Math.PI / 2) * Matrix.CreateTranslation(pos), 1.0f));
                }
            } else {
                // Asteroid positions fill a cube from -15 to 15 on each axis.
                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                // Names reuse the planet keys, so shooting an earth or jupiter mass spawns 3 or 4
                // fragments. Reached through Update, level 6 always has roomExists false, since
                // any level above 4 clears it.
                models.Add(new MassEnemy("earth", largeAsteroidModel, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroid2Model, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("moon", largeAsteroid3Model, Matrix.CreateTranslation(pos), 1 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("jupiter", largeAsteroidModel, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroid2Model, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroid3Model, Matrix.CreateTranslation(pos), 2 * modifier, game));
                // This entry, and one further down, has isPlanet set false after construction.
                models[models.Count - 1].isPlanet = false;

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("moon", largeAsteroidModel, Matrix.CreateTranslation(pos), 1 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("jupiter", largeAsteroid2Model, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroid3Model, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroidModel, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("moon", largeAsteroid2Model, Matrix.CreateTranslation(pos), 1 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("jupiter", largeAsteroid3Model, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroidModel, Matrix.CreateTranslation(pos), 2 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("earth", largeAsteroid2Model, Matrix.CreateTranslation(pos), 2 * modifier, game));
                models[models.Count - 1].isPlanet = false;

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("moon", largeAsteroid3Model, Matrix.CreateTranslation(pos), 1 * modifier, game));

                pos = new Vector3(-15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble(), -15 + 30 * (float)rand.NextDouble());
                models.Add(new MassEnemy("jupiter", largeAsteroidModel, Matrix.CreateTranslation(pos), 2 * modifier, game));
            }
        }
        /// <summary>
        /// Returns true at the first furniture piece containing pos and false when none does,
        /// including when the list is empty, as it is whenever the room is absent.
        /// </summary>
        public bool CheckFurnitureCollision(Vector3 pos)
        {
            for (var i = 0; i < furniture.Count; i++)
            {
                if (furniture[i].CollidesWith(pos))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Player shot: starts at the firing player's position and rotation taken from their
        /// controller, and any index other than PlayerOne reads controller two. Does nothing, not
        /// even the sound, when 30 shots are already live.
        /// </summary>
        public void AddBullet(Vector3 direction, Double bornTime, PlayerIndex playerIndex)
        {
            if (shots.Count < 30)
            {
                Matrix origin;
                Quaternion aimDirection;
                if (playerIndex == game.PlayerOne)
                {
                    origin = Matrix.CreateTranslation(game.controller1.playerPosition);
                    aimDirection = game.controller1.playerRotation;
                }
                else
                {
                    origin = Matrix.CreateTranslation(game.controller2.playerPosition);
                    aimDirection = game.controller2.playerRotation;
                }
                shots.Add(new Bullet(bulletModel, game.camera, origin, .12f, aimDirection, bornTime, playerIndex));
                game.PlayCue("Shot");
            }
        }
        /// <summary>
        /// Enemy shot from any world origin, tagged with PlayerIndex.Four so the shot loop lets it
        /// hit ships but not asteroids or models.
        /// </summary>
        public void AddBullet(Double bornTime, Matrix origin, Quaternion aimDirection)
        {
            if (shots.Count < 30)
            {
                shots.Add(new Bullet(enemyBulletModel, game.camera, origin, .12f, aimDirection, bornTime, PlayerIndex.Four));
                game.PlayCue("Shot");
            }
        }
        /// <summary>
        /// Allows at most level - 1 missiles at once: at level 3 a launch succeeds while 0 or 1 are
        /// live, so at most 2, and at level 1 none are ever launched. The game's missileQued is
        /// cleared only when a launch happens.
        /// </summary>
        public void AddMissile(Double bornTime, Matrix origin, Quaternion aimDirection)
        {

            
            if (missiles.Count + 1 < Game1.level)
            {
                missiles.Add(new Missile(missileModel, origin, 1f, game, bornTime));
                
                game.PlayCue("Shot");
                game.missileQued = false;

            }
        }
        /// <summary>
        /// Dispatches on a shot model's name, and names other than these four do nothing. World is
        /// that model's transform and sets where spawned objects start.
        /// </summary>
        private void ApplyPowerUp(string powerUp, GameTime gameTime, Matrix World)
        {
            if (powerUp == "Clock")
            {
                // Switches to FREEZE and records the start time; Update's model loops then stop,
                // since they run only in PLAY.
                game.ChangeGameState(Game1.GameState.FREEZE);
                game.powerUpStartTime = gameTime.TotalGameTime.TotalMilliseconds;
                game.PlayCue("clock");
            }
            else if (powerUp == "trashcan")
            {
                // From level 3 on, two paper planes launch from the trashcan's fixed spot, turned
                // 240 and 144 degrees about Y.
                if (Game1.level > 2)
                {
                    models.Add(new FlyingEnemy(paperPlaneModel, Matrix.CreateRotationY(4 * (float)Math.PI / 3) * Matrix.CreateTranslation(new Vector3(6.6f, 2, -19f)), 1f, game));
                    models.Add(new FlyingEnemy(paperPlaneModel, Matrix.CreateRotationY((float)Math.PI * .8f) * Matrix.CreateTranslation(new Vector3(6.6f, 2, -19f)), 1f, game));
                }

            }
            else if (powerUp == "earth")
            {
                    // Fragments appear only outside the room. Each starts one unit along X from
                    // the model's position, heads in a random yaw, pitch and roll, and counts its
                    // lifetime from now.
                    if (!game.roomExists)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            Quaternion aimDirection = Quaternion.CreateFromYawPitchRoll((float)random.NextDouble() * (float)Math.PI * 2, (float)random.NextDouble() * (float)Math.PI * 2, (float)random.NextDouble() * (float)Math.PI * 2);
                            asteroids.Add(new ProjectileEnemy(asteroidModel, World * Matrix.CreateTranslation(1, 0, 0), 1f, aimDirection, gameTime.TotalGameTime.TotalMilliseconds, game));
                        }
                    }
                
            }
            else if (powerUp == "jupiter")
            {
                // Same as earth, but four fragments instead of three.
                if (!game.roomExists)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Quaternion aimDirection = Quaternion.CreateFromYawPitchRoll((float)random.NextDouble() * (float)Math.PI * 2, (float)random.NextDouble() * (float)Math.PI * 2, (float)random.NextDouble() * (float)Math.PI * 2);
                        asteroids.Add(new ProjectileEnemy(asteroidModel, World * Matrix.CreateTranslation(1, 0, 0), 1f, aimDirection, gameTime.TotalGameTime.TotalMilliseconds, game));
                    }
                }
            }
        }
        public void DropPowerUp(Matrix world, Double bornTime)
        {
            // The upper bound is exclusive, so the roll is 0 to 9 + level and only 0 to 4 drop
            // something, each kind equally likely. At level 1 that is 5 chances in 11; at level 4,
            // 5 in 14.
            int randomPowerUp = random.Next(0, 10 + Game1.level);
            switch (randomPowerUp)
            {
                case 0:
                    // The string passed here names the effect that the PowerUp applies on pickup.
                    powerUps.Add(new PowerUp(speedPowerUpModel, world, 1, bornTime, "speed", game));
                    break;
                case 1:
                    powerUps.Add(new PowerUp(healthPowerUpModel, world, 1, bornTime, "health", game));
                    break;
                case 2:
                    powerUps.Add(new PowerUp(ammoPowerUpModel, world, 1, bornTime, "guns", game));
                    break;
                case 3:
                    powerUps.Add(new PowerUp(shieldPowerUpModel, world, 1, bornTime, "shield", game));
                    break;
                case 4:
                    powerUps.Add(new PowerUp(hourglassPowerUpModel, world, 1, bornTime, "hourglass", game));
                    break;
            }
        }
    }
}
