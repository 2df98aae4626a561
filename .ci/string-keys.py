#!/usr/bin/env python3
"""Lists the string-table keys that the code in the build reads (MobileResource.Get / GetOrDefault,
MobileResource's and AppResources' properties, TranslateResource / Translate in XAML) and that
AppResources.resx or AppResources.vi-VN.resx lacks; exits 1 when there is one."""
import json, os, re, subprocess, sys
import xml.etree.ElementTree as ET

os.chdir(os.path.join(os.path.dirname(os.path.abspath(__file__)), '..'))
PROJECTS = ['002_BriviRelCore/BriviRel.Core.csproj', '004_BriviRel/BriviRel.csproj', 'BriviRel.Service/BriviRel.Service.csproj']
KEY = r'([A-Za-z][A-Za-z0-9]*_[A-Za-z0-9_]+)'
CS = [r'MobileResource\.Get(?:OrDefault)?\(\s*"' + KEY + r'"\s*[,)]', r'\bAppResources?\.' + KEY + r'\b', r'\bResource\.' + KEY + r'\b']
XAML = [r'\{\w+:Translate(?:Resource)?\s+(?:Text=)?' + KEY]

files = []
for project in PROJECTS:
    items = json.loads(subprocess.run(['dotnet', 'msbuild', project, '-getItem:Compile', '-getItem:EmbeddedResource'],
                                      check=True, capture_output=True, text=True).stdout)['Items']
    files += [x['FullPath'] for kind in ('Compile', 'EmbeddedResource') for x in items.get(kind, [])
              if '/obj/' not in x['FullPath'] and not x['FullPath'].endswith('.resx')]
properties = dict(re.findall(r'public static string (\w+)\b[^{]*\{[^{}]*?(?:get\s*\{[^{}]*?)?Get\("(\w+)"\)',
                             open('002_BriviRelCore/src/Resources/MobileResource.cs', encoding='utf-8').read()))
read = {}
for path in files:
    text = open(path, encoding='utf-8-sig').read()
    found = [k for p in (XAML if path.endswith('.xaml') else CS) for k in re.findall(p, text)]
    found += [properties[k] for k in re.findall(r'MobileResource\.(\w+)', text) if k in properties]
    for key in found:
        read.setdefault(key, os.path.relpath(path))
missing = 0
for table in ('AppResources.resx', 'AppResources.vi-VN.resx'):
    keys = {d.get('name') for d in ET.parse('BriviRel.Service/Resource/' + table).getroot().iter('data')}
    for key in sorted(set(read) - keys):
        print(f'{table}: no {key} (read in {read[key]})')
        missing += 1
print(f'string keys: {len(read)} read by the build, {missing} missing')
sys.exit(1 if missing else 0)
