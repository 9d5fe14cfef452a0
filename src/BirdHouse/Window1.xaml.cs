/*
 * Builds a parametric birdhouse for the selected bird species in the SilverSharp engine, shows it
 * as a 3D model, and can produce dimensioned cut drawings of each panel for display or printing.
 * Each species has a row in the Bird table, and the text boxes edit the Actual values of the
 * current row. ConstructBirdHouse turns those values into solids: corner points first, then roof,
 * walls, floor and faces, each trimmed against the blocks built before it. Dimension views are
 * drawn on a separate engine screen from copies of those blocks. CurrentDrawingOnDisplay records
 * which screen is active, and the render menu, mouse rotation, keys and the data panel all depend
 * on whether it is MODEL.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;
using SilverSharp;

namespace BirdHouse
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        // what we are viewing:
        private RenderTypes RenderType = RenderTypes.Fullhide;
        /// <summary>
        /// Index into Bird for the species being modelled. It stays -1 until Window_ContentRendered
        /// sets it to 0, which is why viewbox1_GotFocus checks for a non-negative value before
        /// reading Bird[BirdType].
        /// </summary>
        public int BirdType = -1;
        /// <summary>
        /// MODEL means the 3D model screen is active. Any other value names the part shown on a
        /// dimension screen (FACES stands for the whole layout). IsModelView, the render menu, the
        /// mouse and the keys all decide what to do from this field.
        /// </summary>
        public HouseParts CurrentDrawingOnDisplay = HouseParts.MODEL;
        /// <summary>
        /// Last mouse position, in engine event coordinates, from which rotation deltas are
        /// measured. It is only meaningful while anchor_set is true.
        /// </summary>
        public Point anchor = new Point();
        /// <summary>
        /// Settings for one species. Each dimension has a Min and Max that CopySingleValue clamps
        /// typed input to, an Actual value that every geometry method reads, and a Def value that
        /// TransferDefValuesToActualValues restores. Because this is a struct held in an array,
        /// code changes it in place through Bird[BirdType].Field and through ref arguments, both of
        /// which name the array element itself rather than a copy.
        /// </summary>
        private struct BIRDHOUSE
        {
            public string Name;

            public double MinHeight;
            public double MaxHeight;
            public double ActualHeight;
            public double DefHeight;

            public double MinDiameter;
            public double MaxDiameter;
            public double ActualDiameter;
            public double DefDiameter;

            public double MinOpeningHeight;
            public double MaxOpeningHeight;
            public double ActualOpeningHeight;
            public double DefOpeningHeight;

            public double MinFloorWidth;
            public double MaxFloorWidth;
            public double ActualFloorWidth;
            public double DefFloorWidth;

            public double MinRoofAngle;
            public double MaxRoofAngle;
            public double ActualRoofAngle;
            public double DefRoofAngle;

            public double MinEave;
            public double MaxEave;
            public double ActualEave;
            public double DefEave;

            public double MinGable;
            public double MaxGable;
            public double ActualGable;
            public double DefGable;

            public double MinWallAngle;
            public double MaxWallAngle;
            public double ActualWallAngle;
            public double DefWallAngle;

            /// <summary>
            /// Thickness of every board in the house. No text box edits it, so only the table sets
            /// it; it also drives the drain-hole inset and the printed "Wood Thickness" line.
            /// </summary>
            public double WoodThickness;

            /// <summary>
            /// The Def fields are filled from the Actual arguments, so the starting value given for
            /// each dimension is also its default. Arguments come in Min, Max, Actual triples in
            /// this order: height, entrance diameter, opening height, floor width, roof angle,
            /// eave, gable, wall angle; wood thickness comes last.
            /// </summary>
            public BIRDHOUSE(
               string Name,
               double MinHeight,
               double MaxHeight,
               double ActualHeight,
               double MinDiameter,
               double MaxDiameter,
               double ActualDiameter,
               double MinOpeningHeight,
               double MaxOpeningHeight,
               double ActualOpeningHeight,
               double MinFloorWidth,
               double MaxFloorWidth,
               double ActualFloorWidth,
               double MinRoofAngle,
               double MaxRoofAngle,
               double ActualRoofAngle,
               double MinEave,
               double MaxEave,
               double ActualEave,
               double MinGable,
               double MaxGable,
               double ActualGable,
               double MinWallAngle,
               double MaxWallAngle,
               double ActualWallAngle,
               double WoodThickness
               )
            {
                this.Name = Name;
                this.MinHeight = MinHeight; this.MaxHeight = MaxHeight;
                this.ActualHeight = ActualHeight; this.DefHeight = ActualHeight;
                this.MinDiameter = MinDiameter; this.MaxDiameter = MaxDiameter;
                this.ActualDiameter = ActualDiameter; this.DefDiameter = ActualDiameter;
                this.MinOpeningHeight = MinOpeningHeight; this.MaxOpeningHeight = MaxOpeningHeight;
                this.ActualOpeningHeight = ActualOpeningHeight; this.DefOpeningHeight = ActualOpeningHeight;
                this.MinFloorWidth = MinFloorWidth; this.MaxFloorWidth = MaxFloorWidth;
                this.ActualFloorWidth = ActualFloorWidth; this.DefFloorWidth = ActualFloorWidth;
                this.MinRoofAngle = MinRoofAngle; this.MaxRoofAngle = MaxRoofAngle;
                this.ActualRoofAngle = ActualRoofAngle; this.DefRoofAngle = ActualRoofAngle;
                this.MinEave = MinEave; this.MaxEave = MaxEave;
                this.ActualEave = ActualEave; this.DefEave = ActualEave;
                this.MinGable = MinGable; this.MaxGable = MaxGable;
                this.ActualGable = ActualGable; this.DefGable = ActualGable;
                this.MinWallAngle = MinWallAngle; this.MaxWallAngle = MaxWallAngle;
                this.ActualWallAngle = ActualWallAngle; this.DefWallAngle = ActualWallAngle;
                this.WoodThickness = WoodThickness;
            }

        }

        /// <summary>
        /// Array position is the BirdType value. The first row reads: height 9 to 12 with default
        /// 10, entrance diameter 1.125 to 1.5 with default 1.125, opening height 6 to 7 with
        /// default 6, floor width 4 to 5 with default 4, roof angle 15 to 45 with default 30, eave
        /// and gable 0 to 2 with default 0.5, wall angle 0 to 30 with default 15, and wood 0.5.
        /// NewBird finds rows by Name, so names must be distinct.
        /// </summary>
        private BIRDHOUSE[] Bird = {
		                    new BIRDHOUSE(
			                "Black-Capped Chickadee",
			                9,
			                12,
			                10,
			                1.125,
			                1.5,
			                1.125,
			                6.0,
			                7.0,
			                6.0,
			                4.0,
			                5.0,
			                4.0,
			                15.0,
			                45.0,
			                30.0,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                30.0,
			                15.0,
			                0.5	),
		
							new BIRDHOUSE(
			                "Eastern Bluebird",
			                11,
			                12,
			                12,
			                1.5,
			                1.5,
			                1.5,
			                6.0,
			                7.0,
			                6.0,
			                4.0,
			                4.0,
			                4.0,
			                15.0,
			                45.0,
			                30.0,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                30.0,
			                15.0,
			                0.5	),

							new BIRDHOUSE(
			                "House Finch",
			                9,
			                12,
			                10,
			                1.375,
			                2.0,
			                1.5,
			                5.0,
			                7.0,
			                5.0,
			                4.0,
			                5.0,
			                4.5,
			                15.0,
			                45.0,
			                30.0,
			                0.0,
			                2.0,
			                1.0,
			                0.0,
			                2.0,
			                1.0,
			                0.0,
			                30.0,
			                15.0,
			                0.5	),
							
							new BIRDHOUSE(
			                "House Sparrow",
			                9,
			                12,
			                10,
			                1.1875,
			                2.0,
			                1.5,
			                6.0,
			                7.0,
			                6.0,
			                4.0,
			                5.0,
			                5.0,
			                15.0,
			                45.0,
			                30.0,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                2.0,
			                0.5,
			                0.0,
			                30.0,
			                15.0,
			                0.5	),
							
							new BIRDHOUSE(
			                "Screech Owl",
			                15,
			                18,
			                15,
			                2.5,
			                4.0,
			                3.0,
			                10.0,
			                12.0,
			                10.0,
			                6.0,
			                8.0,
			                6.0,
			                15.0,
			                45.0,
			                30.0,
			                0.0,
			                3.0,
			                1.5,
			                0.0,
			                3.0,
			                1.5,
			                0.0,
			                30.0,
			                15.0,
			                0.75)
		                                    
		                    };

        /// <summary>
        /// Only loads the XAML. The engine is created later in viewbox1_Loaded, and the first model
        /// is built in Window_ContentRendered.
        /// </summary>
        public Window1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created in viewbox1_Loaded. The mouse handlers are attached and detached through it.
        /// </summary>
        private SilverSharp.EngineHost engineHost;

        /// <summary>
        /// The five corners of the front and rear outline in the z = 0 plane. Top1 is the ridge on
        /// the y axis, the Lower points lie on the floor line y = 0, and the Upper points are where
        /// a wall meets the roof; each left point mirrors its right point in x. GetHousePoints
        /// recomputes them at the start of every ConstructBirdHouse, and the roof, walls and faces
        /// read them.
        /// </summary>
        public SS_XYZ Top1;
        public SS_XYZ UpperLeft;
        public SS_XYZ LowerLeft;
        public SS_XYZ LowerRight;
        public SS_XYZ UpperRight;

        /// <summary>
        /// True after Implode_Click has spread the parts apart. ConstructBirdHouse resets it
        /// because new geometry starts unexpanded, and AssignTextToExpandButton labels button2 from
        /// it.
        /// </summary>
        public bool Exploded = false;

        /// <summary>
        /// Set by any text box edit and cleared when values are copied in either direction.
        /// AssignApplyButton enables the Apply button (button1) exactly when it is true.
        /// </summary>
        public bool BirdhouseValue_changed = false;
        /// <summary>
        /// Set only when the engine fails to start, so that Window_Closing skips its yes/no prompt
        /// for that forced close.
        /// </summary>
        bool unceremonious_close = false;

        /// <summary>
        /// True from a left press in model view until the button is released or a move event finds
        /// it no longer pressed. Mouse moves rotate the view only while it is set.
        /// </summary>
        public bool anchor_set = false;

        /// <summary>
        /// The error handler is hooked before the engine is constructed, so engine errors raised
        /// during construction already reach MyShowError. If construction throws
        /// ApplicationException, the method returns before any handler is registered, so every
        /// later step relies on engineHost existing.
        /// </summary>
        private void viewbox1_Loaded(object sender, RoutedEventArgs e)
        {
            SilverSharp.Events.ShowError += new SilverSharp.ShowErrorEventHandler(MyShowError);
            try
            {
                engineHost = new SilverSharp.EngineHost(viewbox1);
            }
            catch (ApplicationException ae)
            {
                MyShowError(ae.Message, "ERROR");
                // The flag must be set before Close, because Close raises Window_Closing, which
                // would otherwise ask for confirmation.
                unceremonious_close = true;
                this.Close();
                return;
            }

            // These four handlers are removed again in viewbox1_Unloaded with matching delegates.
            engineHost.EngineMouseLeftButtonDown += new SilverSharp.EngineMouseButtonEventHandler(engineHost_EngineMouseLeftButtonDown);
            engineHost.EngineMouseMove += new SilverSharp.EngineMouseEventHandler(engineHost_EngineMouseMove);
            engineHost.EngineMouseLeftButtonUp += new SilverSharp.EngineMouseButtonEventHandler(engineHost_EngineMouseLeftButtonUp);
            engineHost.EngineMouseWheel += new SilverSharp.EngineMouseWheelEventHandler(engineHost_EngineMouseWheel);

            // some engine housekeeping
            engineHost.IsEnabled = true; 

            // Gives the engine keyboard focus so that arrow and other keys reach viewbox1_KeyDown.
            engineHost.Focus();
            
            State.CV_REDRAW_LOCAL = false;
            SC.application_name("BirdHouse");
            SC.ss_command("opengl hardware enable");
            // Empties the engine drawing before the first ConstructBirdHouse in
            // Window_ContentRendered.
            SC.ss_command("clear");
            SC.ss_command("cursor disable");
            engineHost.EnableAutoZoom("zoom block \\");
        }

        /// <summary>
        /// The first build happens here, after viewbox1_Loaded has created the engine. The first
        /// table row becomes the current bird, and passing true makes RenderCommand issue "refresh
        /// all" after setting the default Fullhide mode.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {

            BirdType =  0;

            ConstructBirdHouse(true);

            // make it fun and shaded
            RenderCommand(true);
        }

        /// <summary>
        /// Detaching with freshly built delegates works because delegate removal matches on target
        /// object and method, not on instance.
        /// </summary>
        private void viewbox1_Unloaded(object sender, RoutedEventArgs e)
        {
            SilverSharp.Events.ShowError -= new SilverSharp.ShowErrorEventHandler(MyShowError);
            engineHost.EngineMouseLeftButtonDown -= new SilverSharp.EngineMouseButtonEventHandler(engineHost_EngineMouseLeftButtonDown);
            engineHost.EngineMouseMove -= new SilverSharp.EngineMouseEventHandler(engineHost_EngineMouseMove);
            engineHost.EngineMouseLeftButtonUp -= new SilverSharp.EngineMouseButtonEventHandler(engineHost_EngineMouseLeftButtonUp);
            engineHost.EngineMouseWheel -= new SilverSharp.EngineMouseWheelEventHandler(engineHost_EngineMouseWheel);
        }


        // simulates  SC.ss_message
        public void MyShowError(string message, string title)
        {
            // if you want it to be trivial, then it can't be modal... so it won't get the focus

            System.Windows.MessageBox.Show(message, title);
        }

        // a simpler visual message facility
        public void MyMessage(string message)
        {
            // Puts the text in the MessageBox text control, not a dialog, and then raises the
            // ComponentDispatcher idle notification.
            this.MessageBox.Text = message;
            System.Windows.Interop.ComponentDispatcher.RaiseIdle();
        }


        // comes from /Render/Wireframe
        private void ClickWireframe(object sender, RoutedEventArgs e)
        {
            // Render menu choices only take effect in model view. On dimension screens RenderType
            // is left unchanged, and RenderCommand would force hidden-line there anyway.
            if (IsModelView() == true)
            {
            RenderType = RenderTypes.Wireframe ;
                RenderCommand(true);
            }
        }

        // comes from /Render/Hiddenline
        private void ClickHiddenline(object sender, RoutedEventArgs e)
        {
            if (IsModelView() == true)
            {
            RenderType = RenderTypes.Hiddenline ;
                RenderCommand(true);
            }
        }

        // comes from /Render/Quickhide
        private void ClickFlathide(object sender, RoutedEventArgs e)
        {
            if (IsModelView() == true)
            {
            RenderType = RenderTypes.Flathide ;
                RenderCommand(true);
            }
        }

        // comes from /Render/Shaded
        private void ClickFullhide(object sender, RoutedEventArgs e)
        {
            if (IsModelView() == true)
            {
            RenderType = RenderTypes.Fullhide ;
                RenderCommand(true);
            }
        }


        /// <summary>
        /// In model view, maps RenderType to a single engine rendering command; every other screen
        /// gets hidden-line whatever RenderType holds. With please_refresh false the mode changes
        /// but no "refresh all" is sent.
        /// </summary>
        private void RenderCommand(bool please_refresh)
        {

            if (IsModelView() == true)
            {
                switch (RenderType)
                {
                    case RenderTypes.Wireframe:
                        SC.ss_command("silent rendering disable window");
                        break;
                    case RenderTypes.Hiddenline:
                        SC.ss_command("silent rendering enable window drawing hidden-line");
                        break;
                    case RenderTypes.Flathide:
                        SC.ss_command("silent rendering enable window drawing quick edged black");
                        break;
                    case RenderTypes.Fullhide:
                        SC.ss_command("silent rendering enable window drawing render opengl display high shade point texture enable shadows disable reference disable");
                        break;
                    // A RenderType with no case sends nothing, so the previous rendering mode
                    // stays in effect.
                    default:
                        break;
                }
            }
            else
            {
                SC.ss_command("silent rendering enable window drawing hidden-line");
            }
            if(please_refresh == true)
            {
                SC.ss_command("refresh all");
            }
        }

        /// <summary>
        /// Returns true only when the user picks a listed name. BirdType is then changed and the
        /// chosen bird's Actual values are reset to its defaults. It returns false on cancel or
        /// when the returned text matches no row. The current bird is left off the list, so a
        /// successful pick always changes BirdType.
        /// </summary>
        bool NewBird()
        {
            string new_dimension;
            int index;

            // fill the birdhouse choice menu (leaving this birdhouse off it) . . .
            for (index = 0; index < Bird.Length; index++)
            {
                if (index != BirdType)
                {
                    SC.attach_box_item(Bird[index].Name);
                }
            }

            // On success, new_dimension holds the chosen bird name, not a dimension.
            if (SC.box_prompt("Bird Types|*|*", out new_dimension, 1) == 0)
            {
                // user clicked cancel...
                return false;
            }

            // . . . and sets up the new bird properly

            for (index = 0; index < Bird.Length; index++)
            {
                // Exact, case-sensitive comparison against the table names.
                if (Bird[index].Name == new_dimension)
                {
                    BirdType = index;
                    // The newly chosen bird starts from its defaults, so edits made to that bird
                    // earlier in the session are discarded.
                    TransferDefValuesToActualValues();
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Steps must run in this order. Walls are trimmed by the \roof block, the floor by \walls,
        /// and the front face by all three. ConstructFrontFace also creates the \faces block that
        /// ConstructRearFace moves its panel into. AddLighting comes after SetStandardView so the
        /// headlight sits at the standard camera. Apply and Defaults pass false so the status
        /// message is not rewritten.
        /// </summary>
        private void ConstructBirdHouse(bool update_message)
        {
            // Every panel below reads Top1 through UpperRight, so the points must be computed for
            // the current Actual values first.
            GetHousePoints();
            SC.ss_command("refresh off");
            // Removes the previous model, so fixed names such as \roof, \walls, \floor and \faces
            // can be created again without clashing.
            SC.ss_command("clear");
            SS_RGB bg = SS_RGB.FromColor(Colors.DeepSkyBlue);
            SC.ss_command("paint background color {0}", bg);
            ConstructRoof();
            ConstructWalls();
            ConstructFloor();
            ConstructFrontFace();
            ConstructRearFace();
            // Texture and surface settings are applied to the whole root block once every panel
            // exists.
            SC.ss_command("texture assign block \\ file Pine.tif color modulate width 7.111 height 7.111");
            SC.ss_command("texture assign block \\ map plane");
            SC.ss_command("surface block \\ attributes reflectance 30 gloss 15");
            SetStandardView();
            AddLighting();
            SC.ss_command("rendering enable window opengl display high shade point texture enable");
            SC.ss_command("paint window");
            // A rebuilt model is unexpanded, so the expand button is reset to match.
            Exploded = false;
            AssignTextToExpandButton();
            // Writes the possibly clamped Actual values back into the boxes. For example, height
            // typed as 20 for the first bird shows as 12 after Apply, and the Apply button is
            // disabled again.
            CopyActualValuesToTextboxes();

            string  message = "BirdHouse:  " + Bird[BirdType].Name;
            SC.application_name(message);
            if (update_message)
            {
                MyMessage(message);
            }
            // Any rebuild ends on the model screen, and HandleNavigationContext then re-enables
            // the data panel.
            CurrentDrawingOnDisplay = HouseParts.MODEL;
            HandleNavigationContext();
            return;
        }

        /// <summary>
        /// Draws the pentagon outline at z = 0, sweeps it back by WoodThickness into a slab, and
        /// trims the resulting front objects against the roof, walls and floor so the panel fits
        /// between them. An entrance hole is then cut, and the piece is moved into a new \faces
        /// block as "front".
        /// </summary>
        private void ConstructFrontFace()
        {
            SC.ss_command("goto root");
            SC.ss_command("create object temp");
            SC.ss_command("begin polygon");

            SC.ss_command("point {0}", Top1.ToString());
            SC.ss_command("point {0}", UpperLeft.ToString());
            SC.ss_command("point {0}", LowerLeft.ToString());
            SC.ss_command("point {0}", LowerRight.ToString());
            SC.ss_command("point {0}", UpperRight.ToString());

            SC.ss_command("end polygon");

            SC.ss_command("sweep linear object \\temp  points 0,0,0 0,0,{0} scale 1 color white fill-color white name front1", -Bird[BirdType].WoodThickness);
            SC.ss_command("t-space object \\front1 align axes origin 0,0,0 x-axis 0,1,0 y-axis -1,0,0");
            SC.ss_command("solid trim object \\front# block \\roof");
            SC.ss_command("solid trim object \\front# block \\walls");
            SC.ss_command("solid trim object \\front# block \\floor");

            // The hole centre sits at y = opening height + radius, so the opening height value is
            // the bottom of the hole. For the first bird that is 6 + 1.125 / 2 = 6.5625, with
            // radius 0.5625. The cylinder starts at z = 1 and runs 2 + thickness along -z, ending
            // at -(1 + thickness), so it passes through the whole slab (0 to -thickness) with one
            // unit to spare on each side.
            SS_XYZ where;
            SC.xyz_clear(out where);
            where.y = Bird[BirdType].ActualOpeningHeight + Bird[BirdType].ActualDiameter / 2;
            where.z = 1.0;
            SC.ss_command("at {0}", where.ToString());
            // refine 32 sets how finely the round hole is faceted. The cylinder and the wall vents
            // share the same value.
            SC.ss_command("draw cylinder radius {0},0,0 height {1} normal 0,0,-1 refine 32 color white fill-color white name temp1", Bird[BirdType].ActualDiameter / 2, 2.0 + Bird[BirdType].WoodThickness);
            SC.ss_command("solid difference object \\front#  object \\temp1");

            // The \faces block is created here, and ConstructRearFace depends on it existing.
            SC.ss_command("create block at-root faces");
            SC.ss_command("newname object \\front#  name front");
            SC.ss_command("relocate object \\front  to \\faces");
        }

        /// <summary>
        /// Uses the same outline and thickness as the front, then moves the slab back by floor
        /// width minus thickness. For the first bird that is 4 - 0.5 = 3.5, so the rear occupies z
        /// -3.5 to -4 while the front occupies 0 to -0.5. Unlike the front, it is trimmed only by
        /// the roof and walls.
        /// </summary>
        private void ConstructRearFace()
        {
            SC.ss_command("goto root");
            SC.ss_command("create object temp");
            SC.ss_command("begin polygon");

            SC.ss_command("point {0}", Top1.ToString());
            SC.ss_command("point {0}", UpperLeft.ToString());
            SC.ss_command("point {0}", LowerLeft.ToString());
            SC.ss_command("point {0}", LowerRight.ToString());
            SC.ss_command("point {0}", UpperRight.ToString());

            SC.ss_command("end polygon");

            SC.ss_command("sweep linear object \\temp  points 0,0,0 0,0,{0} scale 1 color white fill-color white name rear1", -Bird[BirdType].WoodThickness);
            SC.ss_command("t-space object \\rear1 align axes origin 0,0,0 x-axis 0,1,0 y-axis -1,0,0");
            SC.ss_command("move object \\rear#  delta z{0}", -(Bird[BirdType].ActualFloorWidth - Bird[BirdType].WoodThickness));
            SC.ss_command("solid trim object \\rear# block \\roof");
            SC.ss_command("solid trim object \\rear# block \\walls");

            SC.ss_command("newname object \\rear#  name rear");
            SC.ss_command("relocate object \\rear  to \\faces");
        }

        /// <summary>
        /// The floor board is WoodThickness high and runs from x = -1000 to 1000, far wider than
        /// any house, with a depth of floor width minus thickness. Trimming it against the walls
        /// therefore splits it, and only the piece between the walls is kept.
        /// </summary>
        private void ConstructFloor()
        {
            SS_XYZ LowerLeft, LowerRight;
            SC.xyz_clear(out LowerLeft);
            LowerLeft.x = -1000;
            SC.xyz_clear(out LowerRight);
            LowerRight.x = 1000;
            LowerRight.y = Bird[BirdType].WoodThickness;

            SC.ss_command("goto root");
            SC.ss_command("draw prism rectangle {0} {1} height {2} normal 0,0,-1 color white fill-color white name floor", LowerLeft.ToString(), LowerRight.ToString(), Bird[BirdType].ActualFloorWidth - Bird[BirdType].WoodThickness);

            SC.ss_command("t-space object \\floor align axes origin 0,0,0 x-axis 0,1,0 y-axis 0,0,1");
            SC.ss_command("solid trim object \\floor block \\walls");


            // Takes the first root object whose x extent lies strictly inside ±1000, meaning a
            // piece that no longer reaches the oversize ends. That is the part left between the
            // walls after the trim.
            BLOCK_NODE RootBlock = SC.get_bos("\\") as BLOCK_NODE;

            BOS_NODE child;

            SS_XYZ min, max;

            // select the main panels
            for (child = RootBlock.first_bos; child != null; child = child.next_bos)
            {
                SC.bos_extents(child, out min, out max);

                if ((child is OBJECT_NODE) && (min.x < 1000) && (max.x > -1000))
                    break;
            }

            string childpath;
            // The kept piece's name after trimming is not known in advance, so its path is read
            // back from the node before it is relocated.
            SC.make_path(child, out childpath);


            SC.ss_command("create block at-root floor");
            SC.ss_command("relocate object {0}  to \\floor", childpath);
            // Once the kept piece is in the \floor block, the remaining floor objects at root (the
            // outer scraps) are removed.
            SC.ss_command("delete object \\floor*");


            // drill some drain holes in the floor

            SC.ss_command("goto root");

            // Four drain holes are placed at the corners of the floor extents, each offset by
            // inset = WoodThickness + 0.15 (0.65 for 0.5 wood). Each cylinder has radius 0.125 and
            // starts at y = 100, running 200 along -y, so it spans y 100 to -100 and goes fully
            // through the board whatever its height.
            SC.extents("\\floor", out min, out max);

            double inset  = Bird[BirdType].WoodThickness + 0.15;

            SS_XYZ where;

            where = max;
            where.x += inset;
            where.y = 100.0;
            where.z += inset;
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0.125,0,0 height 200 normal 0,-1,0 refine 32 color white fill-color white name cyl1");

            where.x = min.x - inset;
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0.125,0,0 height 200 normal 0,-1,0 refine 32 color white fill-color white name cyl2");

            where = min;
            where.x -= inset;
            where.z -= inset;
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0.125,0,0 height 200 normal 0,-1,0 refine 32 color white fill-color white name cyl3");

            where.x = max.x + inset;
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0.125,0,0 height 200 normal 0,-1,0 refine 32 color white fill-color white name cyl4");

            // Each cylinder is subtracted from the floor inside the \floor block; after this the
            // floor is renamed so its path is \floor\floor.
            SC.ss_command("solid difference object \\floor\\floor#  object \\cyl1");
            SC.ss_command("solid difference object \\floor\\floor#  object \\cyl2");
            SC.ss_command("solid difference object \\floor\\floor#  object \\cyl3");
            SC.ss_command("solid difference object \\floor\\floor#  object \\cyl4");

            // The fixed path \floor\floor is what DimFloor, XCopySolids and the layout code look
            // up.
            SC.ss_command("newname object \\floor\\floor# name floor");

        }

        /// <summary>
        /// Builds the right wall as an oversize board reaching y ±1000. It lies between x = floor
        /// width / 2 and that value minus thickness, with depth floor width. Vent holes are
        /// drilled, the board is tilted, cut off at the floor and trimmed to the roof, and then
        /// mirrored to make the left wall.
        /// </summary>
        private void ConstructWalls()
        {
            SS_XYZ LowerLeft, LowerRight;
            SC.xyz_clear(out LowerLeft);
            LowerLeft.x = Bird[BirdType].ActualFloorWidth / 2;
            LowerLeft.y = -1000;
            LowerRight = LowerLeft;
            LowerRight.x -= Bird[BirdType].WoodThickness;
            LowerRight.y = 1000;

            SC.ss_command("goto root");
            SC.ss_command("draw prism rectangle {0} {1} height {2} normal 0,0,-1 color white fill-color white name wall1", LowerLeft.ToString(), LowerRight.ToString(), Bird[BirdType].ActualFloorWidth);

            SC.ss_command("t-space object \\wall1 align axes origin 0,0,0 x-axis 0,1,0 y-axis 0,0,-1");

            // Vent height is measured along the still-vertical board: the wall's slant length from
            // LowerRight to UpperRight, minus cos(roof angle - wall angle) × thickness, minus 1.
            // For the first bird the length is about 7.93, cos 15 × 0.5 ≈ 0.48, so the vents sit
            // near y ≈ 6.45 before tilting.
            double orig_wall_height = SC.xyz_distance(this.LowerRight, UpperRight) - SC.dcos(Bird[BirdType].ActualRoofAngle - Bird[BirdType].ActualWallAngle) * Bird[BirdType].WoodThickness - 1;

            // Two vents, one unit either side of the wall's mid-depth z = -floor width / 2; for
            // the first bird they are at z = -1 and z = -3. Each cylinder has radius 0.125, starts
            // at x = 100 and runs 200 along -x, so it crosses the board wherever it lies.
            SS_XYZ where;
            where.x = 100;
            where.y = orig_wall_height;
            where.z = -(Bird[BirdType].ActualFloorWidth / 2 - 1);
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0,0,-{0} height {1} normal -1,0,0 refine 32 color white fill-color white name cyl", 0.125, 200.0);
            SC.ss_command("solid difference object \\wall#  object \\cyl");

            where.z = -(Bird[BirdType].ActualFloorWidth / 2 + 1);
            SC.ss_command("at {0}", where.ToString());
            SC.ss_command("draw cylinder radius 0,0,-{0} height {1} normal -1,0,0 refine 32 color white fill-color white name cyl", 0.125, 200.0);
            SC.ss_command("solid difference object \\wall#  object \\cyl");

            SC.ss_command("phong object \\wall# disable");

            // The base point is the outer bottom edge (floor width / 2, 0). The board is rotated
            // about it by the negative wall angle, which matches the outward lean GetHousePoints
            // used for UpperRight. It is then clipped by the zx-plane through that point, at floor
            // level, and trimmed against the roof block.
            SS_XYZ base_point;
            SC.xyz_clear(out base_point);

            base_point.x = Bird[BirdType].ActualFloorWidth / 2;
            SC.ss_command("fix object \\wall# base {0}", base_point.ToString());
            SC.ss_command("rotate object \\wall#  w-space angles {0}", -Bird[BirdType].ActualWallAngle);
            SS_XYZ clip_point = base_point;
            clip_point.y -= 1;
            SC.ss_command("solid clip object \\wall# zx-plane point {0} point {1} color white", base_point.ToString(), clip_point.ToString());
            SC.ss_command("solid trim object \\wall# block \\roof");

            // After the roof trim, the first wall object lying wholly above y = 100 is deleted.
            // Such a piece can only come from the oversize upper end of the board.
            BLOCK_NODE RootBlock = SC.get_bos("\\") as BLOCK_NODE;
            BOS_NODE child;
            for (child = RootBlock.first_bos; child != null; child = child.next_bos)
            {
                if (child.name.StartsWith("wall") == true)
                {
                    SS_XYZ min, max;

                    SC.bos_extents(child, out min, out max);
                    if(min.y >100)
                    {
                        SC.ss_command("delete object \\{0}",child.name);
                        break;
                    }
                }           
            }

            // Mirroring across the yz-plane at x = 0 makes the left wall, with the vents already
            // in it. Both walls go into \walls and are named by RenameLeftRight.
            SC.ss_command("copy object \\wall# mirror yz-plane 0");
            SC.ss_command("create block at-root walls");
            SC.ss_command("relocate object \\wall*  to \\walls");

            RenameLeftRight("\\walls");
        }

        /// <summary>
        /// The board is drawn flat at ridge height, hanging WoodThickness below Top1, then rotated
        /// down by the roof angle about Top1. Its length is the Top1 to UpperRight distance +
        /// tan(roof - wall) × thickness + eave; for the first bird that is about 4.68 + 0.13 + 0.5
        /// ≈ 5.31. Depth floor width + 2 × gable starting at z = +gable covers z from 0.5 to -4.5
        /// for the first bird, giving a gable overhang past each face.
        /// </summary>
        private void ConstructRoof()
        {
            SS_XYZ LowerLeft, LowerRight;
            LowerLeft = Top1;
            LowerLeft.x += SC.xyz_distance(Top1, UpperRight) + SC.dtan(Bird[BirdType].ActualRoofAngle - Bird[BirdType].ActualWallAngle) * Bird[BirdType].WoodThickness + Bird[BirdType].ActualEave;
            LowerLeft.y -= Bird[BirdType].WoodThickness;
            LowerLeft.z += Bird[BirdType].ActualGable;
            LowerRight = Top1;
            LowerRight.z += Bird[BirdType].ActualGable;
            SC.ss_command("goto root");
            SC.ss_command("draw prism rectangle {0} {1} height {2} normal 0,0,-1 color white fill-color white name roof1", LowerRight.ToString(), LowerLeft.ToString(), Bird[BirdType].ActualFloorWidth + 2 * Bird[BirdType].ActualGable);

            SC.ss_command("t-space object \\roof1 align axes origin 0,0,0 x-axis 1,0,0 y-axis 0,0,-1");
            SC.ss_command("fix object \\roof1 base {0}", Top1.ToString());
            SC.ss_command("rotate object \\roof1  w-space angles {0}", -Bird[BirdType].ActualRoofAngle);
            // The clip plane is the yz-plane through the ridge point, so the board is cut at x =
            // 0, where the mirrored halves meet. The second point, one unit toward -x, tells the
            // clip which side is which.
            SS_XYZ clip_point = Top1;
            clip_point.x -= 1.0;
            SC.ss_command("solid clip object \\roof1  yz-plane point {0} point {1} color white", Top1.ToString(), clip_point.ToString());

            // The mirror copy becomes the other roof half; both halves then go into the \roof
            // block.
            SC.ss_command("copy object \\roof# mirror yz-plane 0");
            SC.ss_command("create block at-root roof");
            SC.ss_command("relocate object \\roof*  to \\roof");
            RenameLeftRight("\\roof");
        }

        /// <summary>
        /// Renames every child of the block by where it lies. A child whose largest x is below
        /// -0.01 becomes "left", and any other child becomes "right". A piece that reaches x = 0 or
        /// beyond therefore counts as right. Dimensioning later reads the pieces by these names.
        /// </summary>
        private void RenameLeftRight(string block_path)
        {
            BLOCK_NODE TwoThings = SC.get_bos(block_path) as BLOCK_NODE;
            BOS_NODE curr;
            for (curr = TwoThings.first_bos; curr != null; curr = curr.next_bos)
            {
                SS_XYZ min, max;
                string curr_path;

                SC.bos_extents(curr, out min, out max);

                SC.make_path(curr, out curr_path);

                // checks around the y-axis
                if (max.x < -.01)
                {
                    SC.ss_command("newname object {0} name left", curr_path);
                }
                else
                {
                    SC.ss_command("newname object {0} name right", curr_path);
                }
            }
        }

        /// <summary>
        /// The wall line runs from LowerRight along (sin wall, cos wall), and the roof line runs
        /// from Top1 along (cos roof, -sin roof). UpperRight is where SC.intersect finds these two
        /// lines meet. For the first bird, LowerRight is (2, 0), Top1 is (0, 10), wall is 15 and
        /// roof is 30, which gives UpperRight ≈ (4.05, 7.66). The left points are then the x mirror
        /// images.
        /// </summary>
        private void GetHousePoints()
        {
            SC.xyz_clear(out Top1);
            SC.xyz_clear(out UpperRight);
            SC.xyz_clear(out LowerRight);
            SC.xyz_clear(out UpperLeft);
            SC.xyz_clear(out LowerLeft);

            Top1.y = Bird[BirdType].ActualHeight;
            LowerRight.x = Bird[BirdType].ActualFloorWidth / 2;

            SS_XYZ A = LowerRight;
            A.x += SC.dsin(Bird[BirdType].ActualWallAngle);
            A.y += SC.dcos(Bird[BirdType].ActualWallAngle);

            SS_XYZ B = Top1;
            B.x += SC.dcos(Bird[BirdType].ActualRoofAngle);
            B.y -= SC.dsin(Bird[BirdType].ActualRoofAngle);

            SC.intersect(out UpperRight, LowerRight, A, Top1, B);

            UpperLeft.x = -UpperRight.x;
            UpperLeft.y = UpperRight.y;
            LowerLeft.x = -LowerRight.x;
            LowerLeft.y = LowerRight.y;
        }

        // sets a pleasing initial view
        private void SetStandardView()
        {
            // Refresh is off while the view changes, so the projection, both angles and the zoom
            // are shown together once refresh is re-enabled.
            SC.ss_command("refresh off");
            SC.ss_command("view project perspective");
            SC.ss_command("view modify h-angle absolute 20");
            SC.ss_command("view modify v-angle absolute -12");
            SC.ss_command("zoom visible");
            SC.ss_command("refresh enable");
        }

        /// <summary>
        /// Any dimension screen already open is closed first, and the part is copied onto a new
        /// screen and dimensioned at the origin. Refresh stays off during the build. Setting
        /// CurrentDrawingOnDisplay afterwards makes IsModelView false, so HandleNavigationContext
        /// disables the data panel and switches to hidden-line.
        /// </summary>
        private void DisplayDimensioning(HouseParts WhichPart)
        {
            SS_XYZ Where;

            SC.xyz_clear(out Where);

            CloseTheScreen();

            State.CV_REFRESH = false;

            SC.ss_command("screen create");
            SS_RGB bg = SS_RGB.FromColor(Colors.LightSkyBlue);
            SC.ss_command("paint background color {0}", bg);
            XCopySolids(WhichPart);
            TextAnnotationDefs();
            SC.ss_command("a-block select front");

            switch (WhichPart)
            {
                case HouseParts.ROOF:
                    DimRoof(Where);
                    break;
                case HouseParts.WALLS:
                    DimWall(Where);
                    break;
                case HouseParts.FLOOR:
                    DimFloor(Where);
                    break;
                case HouseParts.FRONTFACE:
                    DimFrontFace(Where);
                    break;
                case HouseParts.REARFACE:
                    DimRearFace(Where);
                    break;
            }

            SC.ss_command("zoom visible");
            State.CV_REFRESH = true;

            CurrentDrawingOnDisplay = WhichPart;

            HandleNavigationContext();
            return;
        }


        // display and printing
        private void DimensionBirdHouse(Destination destination)
        {
            // Builds the layout of all panels on a new screen, for either the display or the
            // printer. Rows are stacked from the bottom: walls, then roof and floor, then both
            // faces, then the title. Gaps are 4 units between rows and 6 units between the two
            // faces.
            CloseTheScreen();

            // easier to setup everything unseen...
            SC.ss_command("refresh off");

            SC.ss_command("screen create");

            {
                SS_RGB bg = SS_RGB.FromColor(Colors.LightSkyBlue);
                SC.ss_command("paint background color {0}", bg);
                XCopySolids(HouseParts.ROOF);
                XCopySolids(HouseParts.WALLS);
                XCopySolids(HouseParts.FLOOR);
                XCopySolids(HouseParts.FACES);

                SS_XYZ RoofAt;
                SS_XYZ FrontFaceAt;
                SS_XYZ RearFaceAt;
                SS_XYZ FloorAt;
                SS_XYZ WallAt;
                SS_XYZ TitleAt;
                SS_XYZ BevelAt;

                double space = 4.0;
                double space2 = 6.0;

                SC.xyz_clear(out FrontFaceAt);
                SC.xyz_clear(out RearFaceAt);
                SC.xyz_clear(out RoofAt);
                SC.xyz_clear(out WallAt);
                SC.xyz_clear(out FloorAt);
                SC.xyz_clear(out TitleAt);
                SC.xyz_clear(out BevelAt);

                // locate the bottom layout parts
                FloorAt.y = RoofAt.y = GetHeight("\\walls\\right") + space;
                double RoofHeight = GetHeight("\\roof\\right");
                double FloorHeight = GetHeight("\\floor\\floor");
                // The faces row starts above whichever of the roof and floor is taller, plus the
                // 4-unit gap.
                FrontFaceAt.y = RearFaceAt.y = FloorAt.y + (RoofHeight > FloorHeight ? RoofHeight : FloorHeight) + space;


                // locate the faces

                double FrontFaceHeight = GetHeight("\\faces\\front");
                double RearFaceHeight = GetHeight("\\faces\\rear");

                // The title sits 0.6 × 4 = 2.4 units above the taller face.
                TitleAt.y = FrontFaceAt.y + (FrontFaceHeight > RearFaceHeight ? FrontFaceHeight : RearFaceHeight) + .6 * space;

                // The rear face goes to the right of the front face with a 6-unit gap. The floor
                // is centred under the rear face by half the width difference, using the front
                // face's width since both faces share the same outline. The roof and wall are
                // centred under the front face.
                RearFaceAt.x = GetWidth("\\faces\\front") + space2;

                FloorAt.x = GetWidth("\\faces\\front") + space2 + (GetWidth("\\faces\\front") - GetWidth("\\floor\\floor")) / 2;

                RoofAt.x = (GetWidth("\\faces\\front") - GetWidth("\\roof\\right")) / 2;
                WallAt.x = (GetWidth("\\faces\\front") - GetWidth("\\walls\\right")) / 2;

                BevelAt.x = FloorAt.x;

                TitleAt.x = (RearFaceAt.x + GetWidth("\\faces\\rear")) / 2;

                TextAnnotationDefs();

                // begin dimensioning
                SC.ss_command("a-block select front");

                // the title
                if (destination == Destination.PRINTER)
                {
                    // The title is only drawn when printing; the on-screen layout has none.
                    SC.ss_command("goto root");
                    SC.ss_command("text property horizontal center");
                    SC.ss_command("text property height 0.75 spacing 0 aspect 1 unslanted");
                    SC.ss_command("at {0}", TitleAt.ToString());
                    SC.ss_command("text insert line \"Birdhouse for {0}\"", Bird[BirdType].Name);
                }

                DimFrontFace(FrontFaceAt);
                DimRearFace(RearFaceAt);
                DimRoof(RoofAt);
                DimFloor(FloorAt);
                DimWall(WallAt);

                // various bevel annotations
                SC.ss_command("goto root");
                SC.ss_command("text property horizontal left");
                SC.ss_command("text property height 0.40 spacing 0 aspect 1 unslanted");

                // Bevel notes are written only for nonzero angles, stacked 0.8 units apart upward
                // from BevelAt, which shares the floor's x and starts at y = 0. The wall top bevel
                // is the roof angle minus the wall angle, for example 30 - 15 = 15.
                if (!SC.zero_double(Bird[BirdType].ActualRoofAngle))
                {
                    SC.ss_command("at {0}", BevelAt.ToString());
                    SC.ss_command("text insert line \"Roof Bevel:  {0}\\0\"", Bird[BirdType].ActualRoofAngle);
                }

                if (!SC.zero_double(Bird[BirdType].ActualWallAngle))
                {
                    BevelAt.y = BevelAt.y + .8;
                    SC.ss_command("at {0}", BevelAt.ToString());
                    SC.ss_command("text insert line \"Floor Bevel:  {0}\\0\"", Bird[BirdType].ActualWallAngle);
                    BevelAt.y = BevelAt.y + .8;
                    SC.ss_command("at {0}", BevelAt.ToString());
                    SC.ss_command("text insert line \"Wall Bottom Bevel:  {0}\\0\"", Bird[BirdType].ActualWallAngle);
                }

                if (!SC.zero_double(Bird[BirdType].ActualRoofAngle - Bird[BirdType].ActualWallAngle))
                {
                    BevelAt.y = BevelAt.y + .8;
                    SC.ss_command("at {0}", BevelAt.ToString());
                    SC.ss_command("text insert line \"Wall Top Bevel:  {0}\\0\"", Bird[BirdType].ActualRoofAngle - Bird[BirdType].ActualWallAngle);
                }

                // the vent and wood implictly set 
                BevelAt.y = BevelAt.y + .8;
                SC.ss_command("at {0}", BevelAt.ToString());
                SC.ss_command("text insert line \"Vent diameter:  {0}\"\"\"", 1.0 / 4);
                BevelAt.y = BevelAt.y + .8;
                SC.ss_command("at {0}", BevelAt.ToString());
                SC.ss_command("text insert line \"Wood Thickness:  {0}\"\"\"", Bird[BirdType].WoodThickness);

                SC.ss_command("zoom visible");
                SC.ss_command("refresh enable");

                // to let the user view output if it gets sent to the display
                CurrentDrawingOnDisplay = HouseParts.FACES;

                // When printing, the drawing is zoomed to 0.9, printed, and the print screen is
                // closed again. The display path leaves the layout up and updates the navigation
                // state instead.
                if (destination == Destination.PRINTER)
                {
                    // actually print the thing
                    SC.ss_command("refresh off");
                    SC.ss_command("zoom magnify 0.90 window");

                    PrintDimensioning();

                    SC.ss_command("refresh enable");

                    // remove the print prepared view
                    CloseTheScreen();
                }
                else
                {
                    HandleNavigationContext();
                }

                return;
            }
        }

        private void TextAnnotationDefs()
        {
            // Sets inch architectural units and the text and dimension-line style. Each
            // dimensioning path calls this on its own new screen before any detail commands.
            SC.ss_command("units notation architectural");
            SC.ss_command("units measure inches");
            SC.ss_command("set general truetype arial");
            SC.ss_command("set general height 0.20");
            SC.ss_command("set linear color text blue color line blue");
            SC.ss_command("set linear offset 0.10");
            SC.ss_command("set linear extension 0.10");
            SC.ss_command("set linear arrows inside");
            SC.ss_command("text property underscore none");
            SC.ss_command("text property truetype arial weight 400 italic disable fill enable");
            SC.ss_command("text property  x-axis 1,0,0 y-axis 0,1,0");
        }

        /// <summary>
        /// Places the label, moves the face so its extent corner lands on where, and then walks the
        /// boundary elements of its flat polygon. An element on the lowest y line gets a vertical
        /// dimension if it also starts at the smallest x. Any other element gets a horizontal
        /// dimension if its x ends differ, and its max corner is kept in bottom when it is level.
        /// An element starting at the smallest x also gets a vertical dimension.
        /// </summary>
        private void DimFrontFace(SS_XYZ where)
        {

            PlaceText("Front Face", "\\faces\\front", where);

            MoveObjectToLocation("\\faces\\front", where);

            POLYGON_NODE frontpolygon = FindFrontPolygon("\\faces\\front");

            SS_XYZ min, max;
            SC.extents("\\faces\\front", out min, out max);

            // Starts from the face's max corner, so bottom has a value even if no level element
            // updates it.
            SS_XYZ bottom = max;

            PRIM_NODE one_prim;
            for (one_prim = frontpolygon.first_node; one_prim != null; one_prim = one_prim.next_node)
            {
                string element_path = String.Format("\\faces\\front.{0}", one_prim.id);
                SS_XYZ one_min, one_max;
                SC.extents(element_path, out one_min, out one_max);

                if (SC.equal_double(one_min.y, min.y))                    // horizontal
                {
                    if (SC.equal_double(one_min.x, min.x))
                    {
                        // vertical?
                        SC.ss_command("set linear orientation vertical");
                        SC.ss_command("detail linear vertical line {0} distance 1.0 inside", element_path);
                    }
                }
                else
                {
                    if (!SC.equal_double(one_min.x, one_max.x))
                    {
                        SC.ss_command("set linear orientation horizontal");
                        SC.ss_command("detail linear horizontal line {0} distance -1.0 above", element_path);
                        // track length of bottom
                        if (SC.equal_double(one_min.y, one_max.y))
                            bottom = one_max;
                    }
                    if (SC.equal_double(one_min.x, min.x))
                    {
                        // vertical?
                        SC.ss_command("set linear orientation vertical");
                        SC.ss_command("detail linear vertical line {0} distance 1.0 inside", element_path);
                    }
                }
            }

            // assumes all holes are centered... also assumes this is a front face
            if (frontpolygon.first_hole != null)
            {
                // Only the first hole's first phantom node is used, as a round node; the
                // dimensions are skipped when that node is empty.
                ROUND_NODE hole = (frontpolygon.first_hole as POLYGON_NODE).first_phantom as ROUND_NODE;
                if (PRIM_NODE.IsEmpty(hole) == false) 
                {
                    SC.ss_command("set linear orientation vertical");
                    // The vertical dimension runs from bottom to the circle centre, offset by
                    // max.x - bottom.x - 1. The horizontal one measures the circle, lifted by 1 +
                    // radius; for the first bird that is 1 + 0.5625 = 1.5625.
                    SC.ss_command("detail linear vertical two-point center circle \\faces\\front.{0} xyz {1} distance {2} inside", hole.id, bottom.ToString(), max.x - bottom.x - 1.0);
                    SC.ss_command("set linear orientation horizontal");
                    SC.ss_command("detail linear horizontal circle \\faces\\front.{0} distance -{1} above", hole.id, 1.0 + Bird[BirdType].ActualDiameter/2);
                }

            }
            return;
        }

        /// <summary>
        /// Follows the same element rules as DimFrontFace without hole dimensions or bottom
        /// tracking. FindFrontPolygon serves here too because it only looks for the flat polygon at
        /// the object's smallest z.
        /// </summary>
        private void DimRearFace(SS_XYZ where)
        {

            PlaceText("Rear Face", "\\faces\\rear", where);

            MoveObjectToLocation("\\faces\\rear", where);

            POLYGON_NODE rearpolygon = FindFrontPolygon("\\faces\\rear");

            SS_XYZ min, max;
            SC.extents("\\faces\\rear", out min, out max);

            PRIM_NODE one_prim;
            for (one_prim = rearpolygon.first_node; one_prim != null; one_prim = one_prim.next_node)
            {
                string element_path = String.Format("\\faces\\rear.{0}", one_prim.id);
                SS_XYZ one_min, one_max;
                SC.extents(element_path, out one_min, out one_max);

                if (SC.equal_double(one_min.y, min.y))                    // horizontal
                {
                    if (SC.equal_double(one_min.x, min.x))
                    {
                        // vertical?
                        SC.ss_command("set linear orientation vertical");
                        SC.ss_command("detail linear vertical line {0} distance 1.0 inside", element_path);
                    }
                }
                else
                {
                    if (!SC.equal_double(one_min.x, one_max.x))
                    {
                        SC.ss_command("set linear orientation horizontal");
                        SC.ss_command("detail linear horizontal line {0} distance -1.0 above", element_path);
                    }
                    if (SC.equal_double(one_min.x, min.x))
                    {
                        // vertical?
                        SC.ss_command("set linear orientation vertical");
                        SC.ss_command("detail linear vertical line {0} distance 1.0 inside", element_path);
                    }

                }
            }
            return;
        }

        private void DimRoof(SS_XYZ where)
        {
            // Roof, floor and wall each get one overall horizontal and one overall vertical
            // dimension, on opposite sides (offsets -1 and 1), after being moved into place.
            PlaceText("Roof", "\\roof\\right", where);

            MoveObjectToLocation("\\roof\\right", where);
            SC.ss_command("set linear orientation horizontal");
            SC.ss_command("detail linear horizontal object \\roof\\right distance -1.0 inside");
            SC.ss_command("set linear orientation vertical");
            SC.ss_command("detail linear vertical object \\roof\\right distance 1.0 inside");
        }

        private void DimFloor(SS_XYZ where)
        {
            PlaceText("Floor", "\\floor\\floor", where);

            MoveObjectToLocation("\\floor\\floor", where);

            SC.ss_command("set linear orientation horizontal");
            SC.ss_command("detail linear horizontal object \\floor\\floor distance -1.0 inside");
            SC.ss_command("set linear orientation vertical");
            SC.ss_command("detail linear vertical object \\floor\\floor distance 1.0 inside");
        }

        private void DimWall(SS_XYZ where)
        {
            PlaceText("Wall", "\\walls\\right", where);

            MoveObjectToLocation("\\walls\\right", where);

            SC.ss_command("set linear orientation horizontal");
            SC.ss_command("detail linear horizontal object \\walls\\right distance -1.0 inside");
            SC.ss_command("set linear orientation vertical");
            SC.ss_command("detail linear vertical object \\walls\\right distance 1.0 inside");
        }


        // returns all of a single house part to root
        private void XCopySolids(HouseParts WhichPart)
        {
            // Copies the block from drawing1 at absolute positions, then lays the part flat. The
            // roof is turned back by +roof angle, undoing ConstructRoof's negative rotation, and
            // then by x-90. The walls are turned back by the wall angle about z and then by y90.
            // Only the right roof half and right wall are kept.
            SC.ss_command("goto root");

            switch (WhichPart)
            {
                case HouseParts.ROOF:
                    SC.ss_command("xcopy internal drawing1 block \\roof absolute");
                    SC.ss_command("delete object \\roof\\left");
                    SC.ss_command("rotate object \\roof\\right w-space angles {0}", Bird[BirdType].ActualRoofAngle);
                    SC.ss_command("rotate object \\roof\\right w-space angles x-90");
                    break;
                case HouseParts.WALLS:
                    SC.ss_command("xcopy internal drawing1 block \\walls absolute");
                    SC.ss_command("delete object \\walls\\left");
                    SC.ss_command("rotate object \\walls\\right  w-space angles z{0}", Bird[BirdType].ActualWallAngle);
                    SC.ss_command("rotate object \\walls\\right  w-space angles y90");
                    break;
                case HouseParts.FLOOR:
                    SC.ss_command("xcopy internal drawing1 block \\floor absolute");
                    SC.ss_command("rotate object \\floor\\floor w-space angles x-90");
                    break;
                case HouseParts.FACES:
                    SC.ss_command("xcopy internal drawing1 block \\faces absolute");
                    break;
                case HouseParts.FRONTFACE:
                    SC.ss_command("xcopy internal drawing1 block \\faces absolute");
                    SC.ss_command("delete object \\faces\\rear");
                    break;
                case HouseParts.REARFACE:
                    SC.ss_command("xcopy internal drawing1 block \\faces absolute");
                    SC.ss_command("delete object \\faces\\front");
                    break;
                default:
                    break;
            }
            return;
        }


        /// <summary>
        /// Saves the current block, writes the label centred at x + width / 2 and 2.5 units below
        /// Location's y, then returns to the saved block so the caller's later commands go where
        /// they did before. A later MoveObjectToLocation does not change the width read here.
        /// </summary>
        private void PlaceText(string Text, string Path, SS_XYZ Location)
        {
            string cur_block;

            SC.sys_block(out cur_block);

            SC.ss_command("a-block select front");
            SC.ss_command("text property horizontal center");
            SC.ss_command("text property height 0.5 spacing 0 aspect 1 unslanted");
            SC.ss_command("at {0},{1},{2}", Location.x + GetWidth(Path) / 2, Location.y - 2.5, Location.z);
            SC.ss_command("text insert line \"{0}\"", Text);
            SC.ss_command("goto block {0}", cur_block);

            return;
        }

        private void PrintDimensioning()
        {
            double wid;
            SS_XYZ min, max;
            SC.extents("\\", out min, out max);

            // a little increase so we don't edge vector the view
            // only impacts the exterior edges
            wid = 0.05 * (min.x - max.x);
            min.x += wid; min.y += wid;
            max.x -= wid; max.y -= wid;

            // The adjusted world corners are converted to pixel coordinates so they can be
            // expressed as fractions of the view.
            int pminx, pminy, pmaxx, pmaxy;
            SC.w_to_p(min, out pminx, out pminy);
            SC.w_to_p(max, out pmaxx, out pmaxy);

            SS_VIEW v;
            SC.get_view(out v);

            // Pixel bounds are inclusive, hence the +1; left 0 and right 799 give a width of 800.
            // A corner at pixel x 200 becomes 0.25. y is inverted with 1 - y / height, so pixel y
            // 150 of 600 becomes 0.75.
            double phys_w = v.right_pixel - v.left_pixel + 1.0;
            double phys_h = v.bottom_pixel - v.top_pixel + 1.0;

            SC.ss_command("print interactive area {0},{1} {2},{3}", pminx / phys_w, 1 - (pminy / phys_h), pmaxx / phys_w, 1 - (pmaxy / phys_h));
            return;
        }


        /// <summary>
        /// Width and height are the difference between the first and second corners SC.extents
        /// returns, in x or y. The layout code uses them for row spacing and centring.
        /// </summary>
        private double GetWidth(string Path)
        {
            SS_XYZ xyz1, xyz2;
            SC.extents(Path, out xyz1, out xyz2);
            return xyz1.x - xyz2.x;
        }

        private double GetHeight(string Path)
        {
            SS_XYZ xyz1, xyz2;
            SC.extents(Path, out xyz1, out xyz2);
            return xyz1.y - xyz2.y;
        }

        // returns the polygon in Path with the same z-values on its min and max
        // though more surfaces may have that characteristic, too
        private POLYGON_NODE FindFrontPolygon(string Path)
        {
            // Returns the first primitive that is flat in z at the object's smallest z, or null
            // when none matches. Path must name an object, since the node is read as an
            // OBJECT_NODE.
            SS_XYZ min, max;
            SC.extents(Path, out min, out max);

            OBJECT_NODE frontoid = SC.get_bos(Path) as OBJECT_NODE;
            PRIM_NODE one_prim;

            SS_XYZ one_min, one_max;
            for (one_prim = frontoid.first_node; one_prim != null; one_prim = one_prim.next_node)
            {
                string the_path = String.Format("{0}.{1}", Path, one_prim.id);
                SC.extents(the_path, out one_min, out one_max);

                if (SC.equal_double(one_min.z, one_max.z) && SC.equal_double(one_min.z, min.z))
                {
                    return one_prim as POLYGON_NODE;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the object so the second corner from SC.extents lands on NewLocation. For example,
        /// Max (3, 5, 0) and NewLocation (10, 0, 0) give a delta of (7, -5, 0).
        /// </summary>
        private void MoveObjectToLocation(string Path, SS_XYZ NewLocation)
        {
            SS_XYZ Min, Max;

            SC.extents(Path, out Min, out Max);

            SS_XYZ Delta;
            SC.xyz_sub(NewLocation, Max, out Delta);

            SC.ss_command("move object {0} delta {1}", Path, Delta);
            return;
        }


        void engineHost_EngineMouseLeftButtonDown(object sender, EngineMouseButtonEventArgs e)
        {
            // Refocuses the engine so arrow keys work after clicking. The anchor is set only in
            // model view, so pressing on a dimension screen never starts a rotation.
            if (engineHost.IsFocused == false)
            {
                engineHost.Focus();
            }

            if (IsModelView() == true)
            {
                anchor.X = e.X;
                anchor.Y = e.Y;
                anchor_set = true;
            }

        }

        void engineHost_EngineMouseMove(object sender, EngineMouseEventArgs e)
        {
            // Clears the anchor if a move event arrives without the left button pressed, for
            // example after a release outside the engine, so a stale anchor never drives rotation.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                anchor_set = false;
            }
            if (anchor_set == true)
            {
                Point delta = new Point(e.X - anchor.X, e.Y - anchor.Y);
                // The anchor moves only when MouseMotion actually rotates. Small moves therefore
                // add up against the old anchor until they pass the one-unit threshold.
                if (MouseMotion(delta) == true)
                {
                    anchor.X = e.X;
                    anchor.Y = e.Y;
                }
            }
        }
 
        void engineHost_EngineMouseLeftButtonUp(object sender, EngineMouseButtonEventArgs e)
        {
            // The remaining motion since the last rotation is applied on release, subject to the
            // same threshold in MouseMotion, and the anchor is cleared in every case.
            if (anchor_set == true)
            {
                Point delta = new Point(e.X - anchor.X, e.Y - anchor.Y);
                MouseMotion(delta);
            }
            anchor_set = false;
        }

        void engineHost_EngineMouseWheel(object sender, EngineMouseWheelEventArgs e)
        {
            // Only the sign of Delta matters: each wheel event zooms the window by 1.05 or by 1 /
            // 1.05, and only in model view.
            if (IsModelView() == true)
            {
                double mv;
                if (e.Delta > 0) mv = 1.05;
                else mv = 1.0 / 1.05;
                if (SC.zero_double(mv) == false)
                {
                    SC.ss_command("zoom magnify window {0}", mv);
                }
            }
        }

        /// <summary>
        /// Converts a pixel drag into view angle changes, where one full view width or height
        /// equals 180. Returns true when a rotation was sent, or when the vertical angle is already
        /// at a limit, so the caller can reset its anchor.
        /// </summary>
        private bool MouseMotion(Point delta)
        {
            SS_VIEW v;

            if (delta.X == 0.0 && delta.Y == 0.0)
                return false;

            SC.get_view(out v);

            // XAML and silversharp swap views
            double dx_angle = delta.X * 180.0 / (v.right_pixel - v.left_pixel);
            // The scale is per pixel of the current view: 40 pixels of horizontal drag in an
            // 800-pixel-wide view gives 40 × 180 / 800 = 9.
            double dy_angle = delta.Y * 180.0 / (v.bottom_pixel - v.top_pixel);
            
            // Moves under 1 on both axes are ignored and return false, so the caller keeps its
            // anchor and the motion keeps accumulating.
            if (Math.Abs(dx_angle) < 1.0 && Math.Abs(dy_angle) < 1.0)
                return false;

            dx_angle = -dx_angle;   // from XAML to silversharp

            double new_vert_angle = v.vert_angle + dy_angle;

            double ew_spin;

            // The vertical angle is held within ±90. For example, from 80 with a 15 drag, the
            // target 95 is cut so dy becomes 10, and the horizontal part is sent as a view spin
            // instead. When the angle already equals the limit nothing is sent but true is
            // returned.
            if (ge_double(new_vert_angle, 90))
            {
                if (SC.equal_double(v.vert_angle, 90))
                    return true;

                ew_spin = -(v.horz_angle + dx_angle);
                dy_angle = 90 - v.vert_angle;
            }
            else if (ge_double(-90, new_vert_angle))
            {
                if (SC.equal_double(v.vert_angle, -90))
                    return true;

                ew_spin = v.horz_angle + dx_angle;
                dy_angle = -90 - v.vert_angle;
            }
            else
            {
                // Away from the limits no spin is sent; the horizontal and vertical changes alone
                // are applied.
                ew_spin = 0.0;
            }

            SC.ss_command("silent view modify h-angle relative {0}", dx_angle);
            SC.ss_command("silent view modify v-angle relative {0}", dy_angle);
            SC.ss_command("silent view rotate {0}", ew_spin);

            SC.ss_command("refresh all");

            return true;
        }

        private bool ge_double(double d1, double d2)
        {
            // Greater-or-equal with SC.equal_double's tolerance, so values that differ only by
            // rounding still count as reaching the ±90 limit.
            return (d1 > d2 || SC.equal_double(d1, d2));
        }

        private void viewbox1_KeyDown(object sender, KeyEventArgs e)
        {
            bool we_handled_the_key = true;

            // Arrow keys turn the view in 5-unit steps, only in model view. Enter zooms to
            // everything visible, and Escape closes the window, which still asks for confirmation
            // in Window_Closing.
            switch (e.Key)
            {
                case Key.Escape:
                    this.Close();
                    break;
                case Key.Up:
                    if (IsModelView() == true)
                    {
                        SC.ss_command("view modify v-angle relative -5.0");
                    }
                    break;

                case Key.Down:
                    if (IsModelView() == true)
                    {
                        SC.ss_command("view modify v-angle relative 5.0");
                    }
                    break;
                case Key.Left:
                    if (IsModelView() == true)
                    {
                        SC.ss_command("view modify h-angle relative 5.0");
                    }
                    break;
                case Key.Right:
                    if (IsModelView() == true)
                    {
                        SC.ss_command("view modify h-angle relative -5.0");
                    }
                    break;
                case Key.Oem2:
                    SC.ss_command("opengl exhibit");
                    break;
                case Key.Enter:
                    SC.ss_command("zoom visible");
                    break;
                default:
                    // Keys without a case are marked handled only when the window itself has
                    // focus; otherwise they pass on to other controls.
                    we_handled_the_key = this.IsFocused;
                    break;
            }

            if (we_handled_the_key)
            {
                e.Handled = true;
            }
        }

        private void ReturnToModel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves any dimension screen and reapplies the chosen RenderType, since the dimension
            // screens forced hidden-line.
            CloseTheScreen();
            RenderCommand(true);
        }

        private void DimensionRoof_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.ROOF);
        }

        private void DimensionWall_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.WALLS);
        }

        private void DimensionFrontFace_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.FRONTFACE);
        }

        private void DimensionRearFace_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.REARFACE);
        }

        private void DimensionFloor_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.FLOOR);
        }

        private void DimensionLayout_Click(object sender, RoutedEventArgs e)
        {
            DimensionBirdHouse(Destination.DISPLAY);
        }

        private void PrintCurrentView_Click(object sender, RoutedEventArgs e)
        {
            // With the layout toggle on, the printer pass closes its own screen when done. The
            // layout is then built again for display so the user still sees it.
            if (button_layout.IsChecked == true)
            {
                // we set it up in graphics mode, so a simple request can't figure out it's supposed to produce table printing
                DimensionBirdHouse(Destination.PRINTER);
                DimensionBirdHouse(Destination.DISPLAY);
            }
            else
            {
                // print what's currently displayed
                SC.ss_command("print interactive screen");
            }
        }

        /// <summary>
        /// In model view every item is enabled and only the item matching RenderType is checked.
        /// Elsewhere all items are disabled and only Hiddenline can appear checked, since
        /// RenderCommand uses hidden-line there.
        /// </summary>
        private void Render_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuItem pullmenu = sender as MenuItem;
            foreach (MenuItem curr in pullmenu.Items)
            {
                if (IsModelView())
                {
                    curr.IsEnabled = true;
                    if (RenderType == RenderTypes.Wireframe && curr.Name.Equals(ViewWireframe.Name))
                    {
                        curr.IsChecked = true;
                    }
                    else if (RenderType == RenderTypes.Hiddenline && curr.Name.Equals(ViewHiddenline.Name))
                    {
                        curr.IsChecked = true;
                    }
                    else if (RenderType == RenderTypes.Flathide && curr.Name.Equals(ViewQuickhide.Name))
                    {
                        curr.IsChecked = true;
                    }
                    else if (RenderType == RenderTypes.Fullhide && curr.Name.Equals(ViewOpengl.Name))
                    {
                        curr.IsChecked = true;
                    }
                    else
                    {
                        curr.IsChecked = false;
                    }
                }
                else
                {
                    // not all renders work in non-model views:
                    if (RenderType == RenderTypes.Hiddenline && curr.Name.Equals(ViewHiddenline.Name))
                    {
                        curr.IsChecked = true;
                    }
                    else
                    {
                        curr.IsChecked = false;
                    }
                    curr.IsEnabled = false;
                }
            }
        }

        private void AboutProject_Click(object sender, RoutedEventArgs e)
        {
            ViewProjectFile(BirdHouse.Resources.AboutBirdHouse, "About this Project");
        }

        private void DisplayCSharp_Click(object sender, RoutedEventArgs e)
        {
            ViewProjectFile(BirdHouse.Resources.Window1_cs, "C-Sharp Source for Birdhouse");
        }

        private void DisplayXAML_Click(object sender, RoutedEventArgs e)
        {
            ViewProjectFile(BirdHouse.Resources.Window1_xaml, "XAML Source for Birdhouse");
        }

        private void ViewProjectFile(string MessageText, string MessageTitle)
        {
            // The main grid is disabled while the modal viewer is open and re-enabled once
            // ShowDialog returns.
            MainGrid.IsEnabled = false;
            BigMessage the_message = new BigMessage();
            the_message.Title = MessageTitle;
            the_message.theTextBox.AppendText(MessageText);
            the_message.theTextBox.IsReadOnly = true;
            the_message.ShowDialog();
            MainGrid.IsEnabled = true;
        }

        private void CommonTextBox_Textchanged(object sender, TextChangedEventArgs e)
        {
            // Any edit to a bound text box marks the values as changed, which enables Apply.
            BirdhouseValue_changed = true;
            AssignApplyButton();

        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Parses and clamps the boxes into the current bird's Actual values, then rebuilds.
            // The rebuild writes the clamped numbers back into the boxes.
            CopyFromTextboxesToActualValues();
            ConstructBirdHouse(false);

            return;
        }

        private void DefaultValues_Click(object sender, RoutedEventArgs e)
        {
            // Restores the defaults, shows them, and reads them back. The read-back runs them
            // through the same parse and clamp as Apply and clears the changed flag before the
            // rebuild.
            TransferDefValuesToActualValues();
            CopyActualValuesToTextboxes();
            CopyFromTextboxesToActualValues();
            ConstructBirdHouse(false);
            return;
        }

        private void TransferDefValuesToActualValues()
        {
            // Only the eight editable dimensions are reset; Min, Max and WoodThickness never
            // change.
            Bird[BirdType].ActualHeight = Bird[BirdType].DefHeight;
            Bird[BirdType].ActualDiameter = Bird[BirdType].DefDiameter;
            Bird[BirdType].ActualOpeningHeight = Bird[BirdType].DefOpeningHeight;
            Bird[BirdType].ActualFloorWidth = Bird[BirdType].DefFloorWidth;

            Bird[BirdType].ActualRoofAngle = Bird[BirdType].DefRoofAngle;
            Bird[BirdType].ActualEave = Bird[BirdType].DefEave;
            Bird[BirdType].ActualGable = Bird[BirdType].DefGable;
            Bird[BirdType].ActualWallAngle = Bird[BirdType].DefWallAngle;

            return;
        }

        private void CopyActualValuesToTextboxes()
        {
            // Box order is height, diameter, opening height, floor width, roof angle, gable (box
            // 6) and eave (box 7), then wall angle. CopyFromTextboxesToActualValues uses the same
            // mapping.
            textBox1.Text = Bird[BirdType].ActualHeight.ToString();
            textBox2.Text = Bird[BirdType].ActualDiameter.ToString();
            textBox3.Text = Bird[BirdType].ActualOpeningHeight.ToString();
            textBox4.Text = Bird[BirdType].ActualFloorWidth.ToString();

            textBox5.Text = Bird[BirdType].ActualRoofAngle.ToString();
            textBox6.Text = Bird[BirdType].ActualGable.ToString();
            textBox7.Text = Bird[BirdType].ActualEave.ToString();
            textBox8.Text = Bird[BirdType].ActualWallAngle.ToString();
            // Reset after the assignments because setting Text raises TextChanged, and any box
            // wired to CommonTextBox_Textchanged would have set the flag to true.
            BirdhouseValue_changed = false;
            AssignApplyButton();
            return;
        }

        private void CopyFromTextboxesToActualValues()
        {
            // Each value is clamped to its own bird's Min and Max. A box that does not parse
            // leaves its Actual value as it was.
            CopySingleValue(ref Bird[BirdType].ActualHeight, textBox1.Text, Bird[BirdType].MinHeight, Bird[BirdType].MaxHeight);
            CopySingleValue(ref Bird[BirdType].ActualDiameter, textBox2.Text, Bird[BirdType].MinDiameter, Bird[BirdType].MaxDiameter);
            CopySingleValue(ref Bird[BirdType].ActualOpeningHeight, textBox3.Text, Bird[BirdType].MinOpeningHeight, Bird[BirdType].MaxOpeningHeight);
            CopySingleValue(ref Bird[BirdType].ActualFloorWidth, textBox4.Text, Bird[BirdType].MinFloorWidth, Bird[BirdType].MaxFloorWidth);

            CopySingleValue(ref Bird[BirdType].ActualRoofAngle, textBox5.Text, Bird[BirdType].MinRoofAngle, Bird[BirdType].MaxRoofAngle);
            CopySingleValue(ref Bird[BirdType].ActualGable, textBox6.Text, Bird[BirdType].MinGable, Bird[BirdType].MaxGable);
            CopySingleValue(ref Bird[BirdType].ActualEave, textBox7.Text, Bird[BirdType].MinEave, Bird[BirdType].MaxEave);
            CopySingleValue(ref Bird[BirdType].ActualWallAngle, textBox8.Text, Bird[BirdType].MinWallAngle, Bird[BirdType].MaxWallAngle);

            BirdhouseValue_changed = false;
            return;
        }

        /// <summary>
        /// Text that does not parse changes nothing. Parsed values are clamped to the limits; for
        /// example, "20" with height limits 9 and 12 stores 12, and "3" stores 9.
        /// </summary>
        private void CopySingleValue(ref double value, string theText, double low_limit, double high_limit)
        {
            double input_value;

            if (double.TryParse(theText, out input_value) == true)
            {
                if (input_value < low_limit)
                {
                    input_value = low_limit;
                }
                else if (input_value > high_limit)
                {
                    input_value = high_limit;
                }
                value = input_value;
            }
        }

        private void RearLeft_Click(object sender, RoutedEventArgs e)
        {
            // Each view button passes an engine view name to GotoView.
            GotoView("isometric rear left top");
        }

        private void Rear_Click(object sender, RoutedEventArgs e)
        {
            GotoView("face rear");
        }

        private void RearRight_Click(object sender, RoutedEventArgs e)
        {
            GotoView("isometric rear right top");
        }

        private void Left_Click(object sender, RoutedEventArgs e)
        {
            GotoView("face left");
        }

        private void Top_Click(object sender, RoutedEventArgs e)
        {
            GotoView("face top");
        }

        private void Right_Click(object sender, RoutedEventArgs e)
        {
            GotoView("face right");
        }


        private void FrontLeft_Click(object sender, RoutedEventArgs e)
        {
            GotoView("isometric front left top");
        }

        private void Front_Click(object sender, RoutedEventArgs e)
        {
            GotoView("face front");
        }

        private void FrontRight_Click(object sender, RoutedEventArgs e)
        {
            GotoView("isometric front right top");
        }

        private void GotoView(string where)
        {
            // Refresh is off while the view is selected and zoomed to fit, so only the final view
            // is drawn by "refresh all".
            SC.ss_command("refresh off");
            SC.ss_command("view select " + where);
            SC.ss_command("zoom visible");
            SC.ss_command("refresh all");
        }

        private void Implode_Click(object sender, RoutedEventArgs e)
        {
            // Expanding by 2 and later by 0.5 returns the parts to where they started, so the two
            // branches must stay in step with the Exploded flag.
            if (!Exploded)
            {
                SC.ss_command("refresh off");
                SC.ss_command("expand drawing factors x2y2");
                SC.ss_command("refresh enable");
                SC.ss_command("zoom drawing");
                Exploded = true;
            }
            else if (Exploded)
            {
                SC.ss_command("refresh off");
                SC.ss_command("expand drawing factors x0.5y0.5");
                SC.ss_command("refresh enable");
                SC.ss_command("zoom drawing");
                Exploded = false;
            }
            AssignTextToExpandButton();
        }

        private void AssignTextToExpandButton()
        {
            if (Exploded)
            {
                button2.Content = "Return";
                button2.ToolTip = "Return to normal drawing";
            }
            else
            {
                button2.Content = "Expand";
                button2.ToolTip = "Expand parts of drawing";
            }
        }

        private void AssignApplyButton()
        {
            // The Apply button is enabled exactly when values have changed, and IsEnabled is only
            // written when its state differs.
            if (BirdhouseValue_changed)
            {
                if (button1.IsEnabled == false)
                {
                    button1.IsEnabled = true;
                }
            }
            else
            {
                if (button1.IsEnabled == true)
                {
                    button1.IsEnabled = false;
                }
            }
        }

        private void NewBird_Click(object sender, RoutedEventArgs e)
        {
            // The model is rebuilt only when NewBird actually switched birds; a cancel leaves the
            // current model untouched.
            if (NewBird())
                ConstructBirdHouse(true);
            return;
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void HandleNavigationContext()
        {
            // The bird data panel is editable only in model view. Any other screen also gets
            // hidden-line rendering and a full refresh.
            if (IsModelView())
            {
                BirdData.IsEnabled = true;
            }
            else
            {
                BirdData.IsEnabled = false;

                SC.ss_command("rendering enable window drawing hidden-line");
                SC.ss_command("refresh all");
            }
        }

        // applies when we are in a view screen, gets out
        //  untested when we have more than one screen active
        private void CloseTheScreen()
        {
            // From a dimension screen: records its name, steps to the previous screen, records
            // that name, closes the dimension screen by name and returns to the previous one. In
            // model view nothing is closed, but the navigation state is still refreshed.
            if (IsModelView() == false)
            {
                string the_scrnname;
                string doomed_scrnname;

                SC.sys_screen(out doomed_scrnname);

                // back out where we were, then
                SC.ss_command("silent screen previous");
                SC.sys_screen(out the_scrnname);

                // close screen we're in 
                SC.ss_command("silent screen close name \"{0}\"", doomed_scrnname);

                // switch to screen we were in
                SC.ss_command("silent screen goto {0}", the_scrnname);

                CurrentDrawingOnDisplay = HouseParts.MODEL;
            }
            HandleNavigationContext();
        }


        private void AddLighting()
        {
            SS_VIEW curr_view;

            SC.get_view(out curr_view);

            // The headlight is placed relative to the camera at the moment of the call, so it
            // follows whatever view SetStandardView has just set.
            SC.ss_command("light define point relative location {0} name headlight", curr_view.camera);
            SC.ss_command("light ambience color {0}", (byte)0x08);

            return;
        }

        private bool IsModelView()
        {
            // Every screen other than MODEL counts as a dimension view, including FACES for the
            // full layout.
            return (CurrentDrawingOnDisplay == HouseParts.MODEL);
        }


        private void Height_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus hints report the current bird's Min, Max and Def, which are the limits
            // CopySingleValue will apply on Apply.
            MyMessage(String.Format("Height must be between {0} and {1}. Default = {2}", Bird[BirdType].MinHeight, Bird[BirdType].MaxHeight, Bird[BirdType].DefHeight));
        }
 
 
        private void Diameter_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Opening diameter must be between {0} and {1}. Default = {2}", Bird[BirdType].MinDiameter, Bird[BirdType].MaxDiameter, Bird[BirdType].DefDiameter));
        }


        private void OpeningHeight_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Height of opening must be between {0} and {1}. Default = {2}", Bird[BirdType].MinOpeningHeight, Bird[BirdType].MaxOpeningHeight, Bird[BirdType].DefOpeningHeight));
        }

 
        private void BaseWidth_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Floor width must be between {0} and {1}. Default = {2}", Bird[BirdType].MinFloorWidth, Bird[BirdType].MaxFloorWidth, Bird[BirdType].DefFloorWidth));
        }


        private void RoofAngle_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Angle of roof must be between {0} and {1}. Default = {2}", Bird[BirdType].MinRoofAngle, Bird[BirdType].MaxRoofAngle, Bird[BirdType].DefRoofAngle));
        }

 
        private void Eave_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Eave overhang must be between {0} and {1}. Default = {2}", Bird[BirdType].MinEave, Bird[BirdType].MaxEave, Bird[BirdType].DefEave));
        }

 
        private void Gable_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Gable overhang must be between {0} and {1}. Default = {2}", Bird[BirdType].MinGable, Bird[BirdType].MaxGable, Bird[BirdType].DefGable));
        }


        private void WallAngle_GotFocus(object sender, RoutedEventArgs e)
        {
            MyMessage(String.Format("Wall angle must be between {0} and {1}. Default = {2}", Bird[BirdType].MinWallAngle, Bird[BirdType].MaxWallAngle, Bird[BirdType].DefWallAngle));
        }


        private void viewbox1_GotFocus(object sender, RoutedEventArgs e)
        {
            // Guarded because BirdType is -1 until Window_ContentRendered, and Bird[-1] would
            // throw.
            if (BirdType >= 0)
            {
                MyMessage(String.Format("BirdHouse:  {0}", Bird[BirdType].Name));
            }
        }


        private void FrontDimension_Click(object sender, RoutedEventArgs e)
        {
            // These handlers repeat the DimensionX_Click handlers, so either set of controls opens
            // the same views.
            DisplayDimensioning(HouseParts.FRONTFACE);
        }

        private void RearDimension_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.REARFACE);
        }

        private void RoofDimension_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.ROOF);
        }

        private void WallDimension_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.WALLS);
        }

        private void FloorDimension_Click(object sender, RoutedEventArgs e)
        {
            DisplayDimensioning(HouseParts.FLOOR);
        }

        private void LayoutDimension_Click(object sender, RoutedEventArgs e)
        {
            DimensionBirdHouse(Destination.DISPLAY);
        }


        private void view_button_Checked(object sender, RoutedEventArgs e)
        {
            // Makes the seven toggle buttons act as one group: checking one unchecks the other
            // six. It does nothing before the window has loaded.
            if (this.IsLoaded)
            {
                if(!sender.Equals(this.button_floor))
                {
                    this.button_floor.IsChecked = false;
                }
                if(!sender.Equals(this.button_front))
                {
                    this.button_front.IsChecked = false;
                }
                if(!sender.Equals(this.button_layout))
                {
                    this.button_layout.IsChecked = false;
                }
                if(!sender.Equals(this.button_model))
                {
                    this.button_model.IsChecked = false;
                }
                if (!sender.Equals(this.button_rear))
                {
                    this.button_rear.IsChecked = false;
                }
                if (!sender.Equals(this.button_roof))
                {
                    this.button_roof.IsChecked = false;
                }
                if (!sender.Equals(this.button_wall))
                {
                    this.button_wall.IsChecked = false;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Asks for confirmation unless the engine failed to start; answering no cancels the
            // close.
            if(unceremonious_close == false)
            {
                if(SC.ask_yn("Exit Birdhouse Demo?") == false)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
