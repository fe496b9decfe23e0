const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { spawn } = require('child_process');
const { once } = require('events');
const { readFileSync } = require('fs');
const { promisify } = require('util');
const host = require('../start');

const invoke = promisify(host.invoke);
const getData = promisify(host.getData);
const report = name => `/cognos8/cgi-bin/cognos.cgi?ui.name=${name}`;
const expected = readFileSync(`${__dirname}/../stubs/reports/DC54_01A_02a_ECI_XML.xml`, 'utf8');
let cognos, server;

before(async () => {
  cognos = spawn('node', [`${__dirname}/../stubs/cognos.js`], { env: { ...process.env, PORT: 0 } });
  server = String((await once(cognos.stdout, 'data'))[0]).trim();
});
after(() => cognos.kill());

test('Startup.Invoke reads the fixed report from the server it is given', async () => {
  assert.strictEqual(await invoke({ server }), expected);
});

test('XMLReader.GetData reads the report it is given', async () => {
  assert.strictEqual(await getData({ server, report: report('DC54_01A_02a_ECI_XML') }), expected);
});

test('XMLReader.GetData reports what is missing', async () => {
  await assert.rejects(getData({ report: report('DC54_01A_02a_ECI_XML') }), { message: 'Missing server address!' });
  assert.strictEqual(await getData({ server }), 'Missing report url!');
  assert.strictEqual(await getData({ server, report: report('Unknown') }), 'Could not find CVIFrame!');
});
