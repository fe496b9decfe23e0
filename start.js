// The host's part: loads the built assembly with edge-js.
// node start.js SERVER calls Startup.Invoke; node start.js SERVER REPORT calls XMLReader.GetData.
const edge = require('edge-js');

const assemblyFile = `${__dirname}/src/bin/Debug/net48/Mivetro.Cognos.Report.dll`;
exports.invoke = edge.func({ assemblyFile, typeName: 'Mivetro.Cognos.Report.Reader.Startup', methodName: 'Invoke' });
exports.getData = edge.func({ assemblyFile, typeName: 'Mivetro.Cognos.Report.XMLReader', methodName: 'GetData' });

if (require.main === module) {
  const [server, report] = process.argv.slice(2);
  const call = report === undefined ? exports.invoke : exports.getData;
  const fail = error => {
    console.error(error.message);
    process.exit(1);
  };
  try {
    call({ server, report }, (error, text) => (error ? fail(error) : console.log(text)));
  } catch (error) {
    fail(error);
  }
}
