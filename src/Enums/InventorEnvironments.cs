/*
 * Enum with one member for each Inventor environment name listed, and Unknown as the first member.
 * Values follow declaration order, so inserting a member shifts the number of every later one.
 */
namespace MELDERIA.TubePipe.Enums
{
    public enum InventorEnvironments
    {
        /// <summary>
        /// First member, so it has value 0, the default of any unset field of this type.
        /// </summary>
        Unknown,
        AEC_Exchange,
        AMxAssemblyEnvironment,
        AMxAssemblySketchEnvironment,
        AMxWeldmentEnvironment,
        AMxWeldmentFeatureEnvironment,
        Archon,
        DLxDrawingCustomViewEnvironment,
        DLxDrawingEnvironment,
        DLxDrawingModelSpaceEnvironment,
        DLxDrawingSketchEnvironment,
        DXxPresentationEnvironment,
        DynamicSimulationEnvironmentInternalName,
        FEA_Environment,
        FrameAnalysisEnvironment,
        FWxMainFrameEnvironment,
        HSL_Cable_AssemblyEnvironment,
        HSL_Cable_NailboardDrawingEnvironment,
        HSL_Cable_NailboardEditSketchEnvironment,
        HSL_Cable_PartEnvironment,
        MBxSheetMetalEnvironment,
        MoldCoreCavityEnvironment,
        MoldEnvironment,
        NBxNotebookEnvironment,
        Piping_Hose_Environment,
        Piping_Route_Environment,
        Piping_Run_Environment,
        Piping_Runs_Environment,
        PMxiFeatureEnvironment,
        PMxPartConstructionEnvironment,
        PMxPartEnvironment,
        PMxPartFlatPatternEditEnvironment,
        PMxPartSketch3dEnvironment,
        PMxPartSketchEnvironment,
        PMxPartSolidEditEnvironment,

    }
}
