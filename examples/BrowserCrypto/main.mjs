// Starts the .NET browser-wasm runtime under Node.js and runs Program.Main with the command line.
import { dotnet } from './wwwroot/_framework/dotnet.js';

await dotnet.withApplicationArguments(...process.argv.slice(2)).run();
