// The string table class lives in BriviRel.Service (BriviRel.Service.Resource.AppResources).
// Pages read it under three names: AppResources.X, AppResource.X and Resource.X. These aliases
// give all three names to every file of this assembly.
global using AppResources = BriviRel.Service.Resource.AppResources;
global using AppResource = BriviRel.Service.Resource.AppResources;
global using Resource = BriviRel.Service.Resource.AppResources;
